/*
 * Contract for reading method signatures out of stack-trace text, and for building a shortened
 * exception message from a given number of lines.
 */
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Exceptions
{
    public interface IStackTraceParser
    {
        IEnumerable<IMethodSignature> GetMethodsFrom(string stackTrace, bool replaceEncryptedNames);

        string GetCleanExceptionMessage(string stackTrace, int linesToTake);
    }
}
