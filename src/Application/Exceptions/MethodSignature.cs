/*
 * Immutable value holder for a parsed method name and its parameter strings, with a readable
 * one-line form.
 */
using System;
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Exceptions
{
    public class MethodSignature : IMethodSignature
    {
        public MethodSignature(string name, IList<string> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; }

        public IList<string> Parameters { get; }

        public override string ToString()
        {
            // Example: name "Load" with parameters ["int", "string"] gives "Load, Parameters:
            // (int, string)", and an empty list gives "Load, Parameters: ()".
            return String.Format("{0}, Parameters: ({1})", Name, String.Join(", ", Parameters));
        }
    }
}
