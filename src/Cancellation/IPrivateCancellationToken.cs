using System.Threading;

namespace Core.Framework.Extension.Cancellation
{
	/// <summary>
	/// Owner's side of a cancellation token; PublicToken is handed to those who only watch it.
	/// </summary>
	public interface IPrivateCancellationToken
	{
		IPublicCancellationToken PublicToken { get; }

		CancellationToken SystemThreadingToken { get; }

		bool IsCanceled { get; }

		void TryCancel();

		void Cancel();
	}
}
