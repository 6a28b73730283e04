/*
 * Entry points for optional timing. While test tools are off, Start and Measure use a shared empty
 * disposable and record nothing. While they are on, each creates an EnabledTimeLog that logs the
 * duration when it is disposed.
 */
using System;
using System.Diagnostics;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public static class TimeLog
	{
		public static IDisposable Start(object owner, string name)
		{
			// owner is dereferenced here, so a null owner throws; Measure accepts null instead.
			return Create(name, owner.GetType());
		}

		[DebuggerStepThrough]
		public static void Measure(Action action, object owner = null, string name = null)
		{
			if (name == null)
			{
				// Without a name, the label defaults to the delegate's method name.
				name = action.Method.Name;
			}

			using (Create(name, owner?.GetType()))
			{
				action.Invoke();
			}
		}

		private static IDisposable Create(string name, Type type)
		{
			// Example: an owner of type Loader and the name "Parse" give the label "[Loader]
			// Parse"; a null owner gives "[] Parse".
			return !Core.Framework.Extension.Instrumentation.TestTools.AreEnabled
				? (IDisposable)Disposables.EmptyDisposable.Instance
				: new EnabledTimeLog("[" + type?.Name + "] " + name);
		}
    }
}
