// Stands in for Core.Container, the maker's DI container, which is not served: the registrations
// and resolves are handed to Autofac.
using System;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Core.Resolving.Pipeline;
using Core.Container.Build;
using Core.Container.EventArgs;

namespace Core.Container
{
	public class ContainerBuilder : IContainerBuilder
	{
		private readonly Autofac.ContainerBuilder _builder = new Autofac.ContainerBuilder();
		private readonly Container _container = new Container();

		public IRegistration RegisterSingleInstance<TImplementation, TService>()
		{
			return Register(_builder.RegisterType(typeof(TImplementation)).As(typeof(TService)).SingleInstance());
		}

		public IRegistration RegisterInstancePerDependency<TImplementation, TService>()
		{
			return Register(_builder.RegisterType(typeof(TImplementation)).As(typeof(TService)).InstancePerDependency());
		}

		public IRegistration RegisterInstancePerDependencyGeneric(Type implementationType)
		{
			return Register(_builder.RegisterGeneric(implementationType).InstancePerDependency());
		}

		/// <summary>
		/// For what the caller hands in; the container never constructs it.
		/// </summary>
		public IRegistration RegisterInstance<TService>(TService instance) where TService : class
		{
			return new Registration<TService, SimpleActivatorData, SingleRegistrationStyle>(_builder.RegisterInstance(instance).As(typeof(TService)));
		}

		public IContainer Build()
		{
			_container.AutofacContainer = _builder.Build();
			return _container;
		}

		private IRegistration Register<TActivatorData, TStyle>(IRegistrationBuilder<object, TActivatorData, TStyle> registration)
		{
			return new Registration<object, TActivatorData, TStyle>(_container.RaiseCreationEvents(registration));
		}

		private class Registration<TLimit, TActivatorData, TStyle> : IRegistration
		{
			private readonly IRegistrationBuilder<TLimit, TActivatorData, TStyle> _registration;

			public Registration(IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration)
			{
				_registration = registration;
			}

			public IRegistration As(Type serviceType)
			{
				_registration.As(serviceType);
				return this;
			}
		}

		private class Container : IContainer
		{
			public Autofac.IContainer AutofacContainer { get; set; }

			public event Action<WillCreateInstanceEventArgs> WillCreateInstance;

			public event Action<Type> DidCreateInstance;

			public TService Resolve<TService>()
			{
				return AutofacContainer.Resolve<TService>();
			}

			public TService Resolve<TService>(Parameter parameter)
			{
				return AutofacContainer.Resolve<TService>(parameter);
			}

			public TService Resolve<TService>(params Parameter[] parameters)
			{
				return AutofacContainer.Resolve<TService>(parameters);
			}

			public object Resolve(Type serviceType)
			{
				return AutofacContainer.Resolve(serviceType);
			}

			/// <summary>
			/// Builds the registered implementation (or TService itself) anew in a child scope, its
			/// dependencies resolved from the container. The scope is left to the collector, so
			/// what it built is not disposed with it.
			/// </summary>
			public TService Create<TService>()
			{
				var implementationType = AutofacContainer.ComponentRegistry.TryGetRegistration(new TypedService(typeof(TService)), out var registration)
					? registration.Activator.LimitType
					: typeof(TService);

				var scope = AutofacContainer.BeginLifetimeScope(builder =>
					RaiseCreationEvents(builder.RegisterType(implementationType).As(typeof(TService)).InstancePerDependency()));

				return scope.Resolve<TService>();
			}

			public IRegistrationBuilder<object, TActivatorData, TStyle> RaiseCreationEvents<TActivatorData, TStyle>(IRegistrationBuilder<object, TActivatorData, TStyle> registration)
			{
				return registration.ConfigurePipeline(pipeline => pipeline.Use(PipelinePhase.Activation, MiddlewareInsertionMode.StartOfPhase, (context, next) =>
				{
					var type = context.Registration.Activator.LimitType;
					WillCreateInstance?.Invoke(new WillCreateInstanceEventArgs(type));
					next(context);
					DidCreateInstance?.Invoke(type);
				}));
			}
		}
	}
}
