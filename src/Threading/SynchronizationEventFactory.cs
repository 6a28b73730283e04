/*
 * Hands out synchronization events: a named auto-reset event or an unnamed manual-reset
 * SynchronizationEvent.
 */
using Core.Container.Attributes;
using Core.Framework.Extension.Implementation.Threading;

namespace Core.Framework.Extension.Threading
{
	/// <summary>
	/// Exported to the container as one shared ISynchronizationEventFactory.
	/// </summary>
	[Export(InstanceKind.SingleInstance, typeof(ISynchronizationEventFactory))]
	public class SynchronizationEventFactory : ISynchronizationEventFactory
	{
		/// <summary>
		/// Each call makes a new wrapper, but equal names refer to the same operating-system event.
		/// </summary>
		public ISynchronizationEvent CreateNamedAutoResetEvent(string name)
		{
			return new NamedAutoResetEvent(name);
		}

		public ISynchronizationEvent CreateManualResetEvent()
		{
			return new SynchronizationEvent();
		}
	}
}
