/*
 * Disposal helpers that dispose an object only if it implements IDisposable, or a Lazy value only
 * if it has been created.
 */
using System;

namespace Core.Framework.Extension.Extensions
{
    public static class DisposableExtensions
    {
        public static void DisposeIfDisposable(this object disposable)
        {
            if (disposable is IDisposable disposableItem)
                disposableItem.Dispose();
        }

        public static void DisposeIfCreated<T>(this Lazy<T> lazyDisposable) where T : IDisposable
        {
            // Checking IsValueCreated avoids building the value just to dispose it.
            if (lazyDisposable.IsValueCreated)
                lazyDisposable.Value.Dispose();
        }
    }
}
