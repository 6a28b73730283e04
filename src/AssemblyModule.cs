/*
 * Registers collection, callback, memory-stream, time-zone and serialization services, creating
 * FixedSizeQueue and CancelableActionFactory fresh for each dependency and the rest once per
 * container.
 */
using Core.Container.Build;
using Core.Container.Modules;
using Core.Framework.Extension.Callbacks;
using Core.Framework.Extension.Collections;
using Core.Framework.Extension.FileManagement;
using Core.Framework.Extension.Implementation.FileManagement;
using Core.Framework.Extension.Serialization;
using Core.Framework.Extension.Time;

namespace Core.Framework.Extension
{
	public class AssemblyModule : IAssemblyModule
	{
		public void RegisterServices(IContainerBuilder builder)
		{
			// The open generic registration resolves any closed IFixedSizeQueue<T> to a new
			// FixedSizeQueue<T> of the same T.
			builder.RegisterInstancePerDependencyGeneric(typeof(FixedSizeQueue<>)).As(typeof(IFixedSizeQueue<>));
			builder.RegisterInstancePerDependency<CancelableActionFactory, ICancelableActionFactory>();

			builder.RegisterSingleInstance<MemoryStreamService, IMemoryStreamService>();
			builder.RegisterSingleInstance<TimeZoneInfoProvider, ITimeZoneInfoProvider>();
			builder.RegisterSingleInstance<TimeZoneService, ITimeZoneService>();

			builder.RegisterSingleInstance<BinarySerializer, IBinarySerializer>();
		}
	}
}
