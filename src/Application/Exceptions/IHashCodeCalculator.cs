/*
 * Contract for turning an exception into a string hash code.
 */
using System;

namespace Core.Framework.Extension.Application.Exceptions
{
    public interface IHashCodeCalculator
    {
        string CalculateHashCode(Exception exception);
    }
}
