/*
 * Creates named auto-reset events or unnamed manual-reset ones.
 */
namespace Core.Framework.Extension.Threading
{
	public interface ISynchronizationEventFactory
	{
		ISynchronizationEvent CreateNamedAutoResetEvent(string name);

		ISynchronizationEvent CreateManualResetEvent();
	}
}
