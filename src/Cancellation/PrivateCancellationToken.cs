/*
 * Owner side of a cancellation pair, created per dependency and bound to the thread that
 * constructs it; every cancel call asserts it runs on that thread. Cancel marks the token, cancels
 * the underlying source and then invokes the public token's Canceled handlers. The public token
 * wraps the same system token. TryCancel skips tokens that are already canceled without complaint.
 */
using System.Threading;
using Core.Container.Attributes;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Threading.Asserts;

namespace Core.Framework.Extension.Cancellation
{
	[Export(InstanceKind.InstancePerDependency, typeof(IPrivateCancellationToken))]
	public class PrivateCancellationToken : IPrivateCancellationToken
	{
		public PrivateCancellationToken()
		{
			_threadId = Thread.CurrentThread.ManagedThreadId;
			_cancellationTokenSource = new CancellationTokenSource();
			SystemThreadingToken = _cancellationTokenSource.Token;
			_publicToken = new PublicCancellationTokenImplementation(_threadId, SystemThreadingToken);
		}

		public IPublicCancellationToken PublicToken
		{
			get
			{
				return _publicToken;
			}
		}

		public CancellationToken SystemThreadingToken { get; }
		public bool IsCanceled { get; private set; }

		public void TryCancel()
		{
			AssertThread();

			if (!IsCanceled)
			{
				Cancel();
			}
		}

		public void Cancel()
		{
			AssertThread();

			// A second Cancel logs the current stack trace and a development error instead of
			// throwing, then returns.
			if (IsCanceled)
			{
				_logger.Info(System.Environment.StackTrace);
				_logger.DevError("CancellationToken is already disposed");
				return;
			}

			IsCanceled = true;
			_cancellationTokenSource.CancelAndDispose();

			_publicToken.Cancel();
		}

		private void AssertThread()
		{
			ThreadAssert.AlwaysThreadIs(_threadId);
		}

		private readonly CancellationTokenSource _cancellationTokenSource;
		private readonly PublicCancellationTokenImplementation _publicToken;
		private readonly int _threadId;
		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("PrivateCancellationToken");
	}
}
