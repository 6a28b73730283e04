/*
 * Forwards every resolution and creation request to the IComponentContext given in the
 * constructor. It adds one extra path, which resolves through a registered factory.
 */
using System;
using Core.Container;

namespace Core.Framework.Extension.Application
{
	public class ComponentContextResolver : IComponentContextResolver
	{
		public ComponentContextResolver(IComponentContext componentContext)
		{
			_componentContext = componentContext;
		}

		public TService Resolve<TService>()
		{
			return _componentContext.Resolve<TService>();
		}

		public TService Resolve<TService>(Parameter parameter)
		{
			return _componentContext.Resolve<TService>(parameter);
		}

		public TService Resolve<TService>(params Parameter[] parameters)
		{
			return _componentContext.Resolve<TService>(parameters);
		}

		public object Resolve(Type serviceType)
		{
			return _componentContext.Resolve(serviceType);
		}

		public TService Create<TService>()
		{
			return _componentContext.Create<TService>();
		}

		/// <summary>
		/// Resolves an IFactory&lt;TParameter, TService&gt; from the context and passes the
		/// argument to its Create, so this works only when such a factory is registered. TService
		/// itself is never resolved directly.
		/// </summary>
		public TService Resolve<TParameter, TService>(TParameter parameter)
		{
			return _componentContext.Resolve<IFactory<TParameter, TService>>().Create(parameter);
		}

		private readonly IComponentContext _componentContext;
	}
}
