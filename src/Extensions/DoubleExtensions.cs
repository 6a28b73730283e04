/*
 * Cuts a double toward zero to a set number of fractional digits: 3.14159 with 2 gives
 * Truncate(314.159) / 100 = 3.14.
 */
using System;

namespace Core.Framework.Extension.Extensions
{
    public static class DoubleExtensions
    {
        public static double CutFractionalPart(this double value, int fractionalPartLength)
        {
            var multiplier = Math.Pow(10, fractionalPartLength);

            return Math.Truncate(value * multiplier) / multiplier;
        }
    }
}
