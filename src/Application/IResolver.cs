/*
 * The resolver starts unready and becomes usable once Initialize receives a component context.
 * Callers can await InitializedTask, poll IsInitialized or subscribe to InitializedEvent.
 * LockInitialization returns a disposable handle.
 */
using System;
using System.Threading.Tasks;
using Core.Container;

namespace Core.Framework.Extension.Application
{
    public interface IResolver
    {
        Task InitializedTask { get; }
        
        bool IsInitialized { get; }

        event Action InitializedEvent;
            
        IDisposable LockInitialization();

        void Initialize(IComponentContext componentContext);

        TService Resolve<TService>();

        object Resolve(Type serviceType);

        TService Create<TService>();
    }
}
