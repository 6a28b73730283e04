/*
 * Exception helpers that unwrap wrapper exceptions into a more telling one, walk the
 * inner-exception chain and check for null arguments. FindInnerException searches the chain that
 * EnumerateInnerExceptions produces, and GetRealException uses the private loader helper for
 * type-load failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Core.Framework.Extension.Extensions
{
    public static class ExceptionExtensions
    {
        public static Exception GetRealException(this Exception exception)
        {
            // Aggregates are unwrapped through GetBaseException; other types not handled below are
            // returned unchanged.
            if (exception is AggregateException)
                return exception.GetBaseException();

            if (exception is ReflectionTypeLoadException loadException)
                return GetLoaderException(loadException);

            return exception;
        }

        private static Exception GetLoaderException(ReflectionTypeLoadException exception)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"While trying to load composable parts the following loader exceptions were found: ");
            var loaderExceptionsText = string.Join<Exception>(Environment.NewLine, exception.LoaderExceptions);
            // The new message lists each loader exception on its own line, and the original is
            // kept as the inner exception.
            return new Exception(sb.AppendLine(loaderExceptionsText).ToString(), exception);
        }

        public static T FindInnerException<T>(this Exception exception)
            where T : Exception
        {
            // The starting exception itself can match; returns null when nothing in the chain is a
            // T.
            return exception.EnumerateInnerExceptions().OfType<T>().FirstOrDefault();
        }

        public static IEnumerable<Exception> EnumerateInnerExceptions(this Exception exception)
        {
            var currentException = exception;
            while (currentException != null)
            {
                // The exception itself is yielded first, and only InnerException links are
                // followed, so the other inner exceptions of an aggregate are not visited.
                yield return currentException;

                currentException = currentException.InnerException;
            }
        }

        public static void ThrowArgumentNullExceptionIfNull(this object parameter, string parameterName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
