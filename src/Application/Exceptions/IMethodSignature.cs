/*
 * Describes one method by its name and a list of parameter strings.
 */
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Exceptions
{
    public interface IMethodSignature
    {
        string Name { get; }

        IList<string> Parameters { get; }
    }
}
