// Stands in for Core.Container, the maker's DI container, which is not served.
using System;

namespace Core.Container.Attributes
{
	/// <summary>
	/// Marks a class for the generated module: registered under ServiceTypes with InstanceKind.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(params Type[] serviceTypes) : this(default, serviceTypes)
		{
		}

		public ExportAttribute(InstanceKind instanceKind, params Type[] serviceTypes)
		{
			InstanceKind = instanceKind;
			ServiceTypes = serviceTypes;
		}

		public InstanceKind InstanceKind { get; }

		public Type[] ServiceTypes { get; }
	}

	/// <summary>
	/// SingleInstance, the default, is one shared instance; InstancePerDependency gives a new
	/// instance per resolve.
	/// </summary>
	public enum InstanceKind
	{
		SingleInstance,
		InstancePerDependency
	}
}
