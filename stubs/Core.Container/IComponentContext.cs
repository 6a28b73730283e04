// Stands in for Core.Container, the maker's DI container, which is not served: the work is handed to Autofac.
using System;

namespace Core.Container
{
	/// <summary>
	/// Gives registered services; Create gives a new instance whatever the registered lifetime.
	/// </summary>
	public interface IComponentContext
	{
		TService Resolve<TService>();

		TService Resolve<TService>(Parameter parameter);

		TService Resolve<TService>(params Parameter[] parameters);

		object Resolve(Type serviceType);

		TService Create<TService>();
	}

	/// <summary>
	/// Raises WillCreateInstance before and DidCreateInstance after each instance it constructs.
	/// </summary>
	public interface IContainer : IComponentContext
	{
		event Action<EventArgs.WillCreateInstanceEventArgs> WillCreateInstance;

		event Action<Type> DidCreateInstance;
	}

	public interface IFactory<TResult>
	{
		TResult Create();
	}

	public interface IFactory<TParameter, TService>
	{
		TService Create(TParameter parameter);
	}

	/// <summary>
	/// A constructor argument given by name and value.
	/// </summary>
	public class Parameter : Autofac.NamedParameter
	{
		public Parameter(string name, object value) : base(name, value)
		{
		}
	}
}
