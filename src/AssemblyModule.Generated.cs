using System.CodeDom.Compiler;
using Core.Container.Build;
using Core.Container.Modules;
using Core.Framework.Extension.Application.Configuration;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Application.Instrumentation.Performance;
using Core.Framework.Extension.Cancellation;
using Core.Framework.Extension.Compression;
using Core.Framework.Extension.Implementation.Compression;
using Core.Framework.Extension.Implementation.Instrumentation;
using Core.Framework.Extension.Implementation.Tasks;
using Core.Framework.Extension.Implementation.Threading.Timers;
using Core.Framework.Extension.Implementation.Threading.Timers.PowerConsuming;
using Core.Framework.Extension.Instrumentation;
using Core.Framework.Extension.Tasks;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;
using Core.Framework.Extension.Threading.Timers.PowerConsuming;

namespace Core.Framework.Extension
{
	[GeneratedCode("cDeployer", null)]
	public class GeneratedAssemblyModule : IAssemblyModule
	{
		public void RegisterServices(IContainerBuilder builder)
		{
			builder.RegisterSingleInstance<VerboseLoggingService, IVerboseLoggingProvider>().As(typeof(IVerboseLoggingService));
			builder.RegisterSingleInstance<ErrorReporter, IErrorReporter>();
			builder.RegisterSingleInstance<PerformanceMeasuresFormattingService, IPerformanceMeasuresFormattingService>();
			builder.RegisterInstancePerDependency<PrivateCancellationToken, IPrivateCancellationToken>();
			builder.RegisterSingleInstance<PrivateCancellationTokenFactory, IPrivateCancellationTokenFactory>();
			builder.RegisterSingleInstance<GZipCompressionService, IGZipCompressionService>();
			builder.RegisterInstancePerDependency<StopwatchMeasurementsService, IStopwatchMeasurmentsService>();
			builder.RegisterInstancePerDependency<BackgroundTaskExecutor, IBackgroundTaskExecutor>();
			builder.RegisterInstancePerDependency<PowerConsumingMainThreadTimer, IDispatcherTimer>().As(typeof(IPowerConsumingMainThreadTimer));
			builder.RegisterSingleInstance<PowerConsumingMainThreadTimerFactory, IPowerConsumingMainThreadTimerFactory>();
			builder.RegisterSingleInstance<SystemTimersFactory, ISystemTimersFactory>();
			builder.RegisterSingleInstance<TimerSessionFactory, ITimerSessionFactory>();
			builder.RegisterSingleInstance<UIThreadTimerFactory, IUIThreadTimerFactory>();
			builder.RegisterSingleInstance<SynchronizationEventFactory, ISynchronizationEventFactory>();
		}
	}
}
