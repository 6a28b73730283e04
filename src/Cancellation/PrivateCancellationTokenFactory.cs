/*
 * Although exported as a single instance, each Create builds a new token. That token is bound to
 * the thread calling Create, because its constructor records the current thread.
 */
using Core.Container.Attributes;
using Core.Framework.Extension.Threading.Asserts;

namespace Core.Framework.Extension.Cancellation
{
	[Export(InstanceKind.SingleInstance, typeof(IPrivateCancellationTokenFactory))]
	public class PrivateCancellationTokenFactory : IPrivateCancellationTokenFactory
	{
		public IPrivateCancellationToken Create()
		{
			return new PrivateCancellationToken();
		}
	}
}
