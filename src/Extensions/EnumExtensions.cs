/*
 * Returns every value of enum type T as a typed array.
 */
using System;
using System.Linq;

namespace Core.Framework.Extension.Extensions
{
    public static class EnumExtensions
    {
        public static T[] GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        }
    }
}
