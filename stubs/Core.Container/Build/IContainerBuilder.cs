// Stands in for Core.Container, the maker's DI container, which is not served.
using System;

namespace Core.Container.Build
{
	public interface IContainerBuilder
	{
		IRegistration RegisterSingleInstance<TImplementation, TService>();

		IRegistration RegisterInstancePerDependency<TImplementation, TService>();

		IRegistration RegisterInstancePerDependencyGeneric(Type implementationType);
	}

	/// <summary>
	/// As adds one more service to the same component, so they share its instances.
	/// </summary>
	public interface IRegistration
	{
		IRegistration As(Type serviceType);
	}
}
