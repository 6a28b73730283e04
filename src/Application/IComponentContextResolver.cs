/*
 * Resolves container services by generic or runtime type, optionally with container parameters,
 * and creates new instances through Create.
 */
using Core.Container;

namespace Core.Framework.Extension.Application
{
    public interface IComponentContextResolver
    {
        TService Resolve<TService>();

        TService Resolve<TService>(Parameter parameter);

        TService Resolve<TService>(params Parameter[] parameters);

        object Resolve(System.Type serviceType);

        TService Create<TService>();
    }
}
