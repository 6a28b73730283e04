/*
 * Times instance creation in the dependency container during startup, but only when the
 * development test tools are enabled. AttachIfNeeded subscribes two static handlers to the
 * container's creation events. The first opens a Trace-level DIContainer measure named after the
 * created type, and the second stops the current measure with that same name.
 * DetachMeasurementFromContainerActivations removes the same static handlers.
 */
using Core.Container;
using Core.Container.EventArgs;
using Core.Framework.Extension.Application.Configuration;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public class ContainerPerformanceService
	{
		public static void AttachIfNeeded(IContainer container)
		{
			if (!NeedToAttach(container))
			{
				return;
			}

			container.WillCreateInstance += OnWillCreateInstance;
			container.DidCreateInstance += OnDidCreateInstance;
		}

		private static bool NeedToAttach(IContainer container)
		{
			var showDevelopmentFeatures = container.Resolve<IShowDevelopmentFeatures>();
			return showDevelopmentFeatures.ShowTestTools;
		}

		public static void DetachMeasurementFromContainerActivations(IContainer container)
		{
			container.WillCreateInstance -= OnWillCreateInstance;
			container.DidCreateInstance -= OnDidCreateInstance;
		}

		private static void OnWillCreateInstance(WillCreateInstanceEventArgs args)
		{
			StartupPerformanceService.Instance.Measure("Creating: " + args.Type.Name, PerformanceEventLevel.Trace, PerformanceEventKind.DIContainer);
		}

		private static void OnDidCreateInstance(System.Type type)
		{
			// This name must match the one built in OnWillCreateInstance exactly, because the
			// measure to stop is found by name.
			StartupPerformanceService.Instance.StopCurrentWithName("Creating: " + type.Name);
		}
	}
}
