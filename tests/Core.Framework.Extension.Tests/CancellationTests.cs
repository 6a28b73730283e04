/*
 * Tests cancellation: a plain CancelableAction, the container-built action whose Task records the
 * outcome, and the private/public token pair. Each test that needs a container builds one over a
 * TestDispatcher that it disposes. Failures are checked as DummyLogger lines written to the
 * console and read back through ConsoleCapture.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Framework.Extension.Callbacks;
using Core.Framework.Extension.Cancellation;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one after another, so these never overlap other tests
	/// in the same collection.
	/// </summary>
	[Collection(StaticStateCollection.Name)]
	public class CancellationTests
	{
		[Fact]
		public void CancelableActionRunsOnlyWhileNotCanceled()
		{
			var runs = 0;
			using var source = new CancellationTokenSource();
			var action = new CancelableAction(() => runs++, source.Token);

			action.ExecuteIfNotCanceled();
			source.Cancel();
			// After Cancel, the second call skips the action, so runs stays at 1.
			action.ExecuteIfNotCanceled();

			Assert.Equal(1, runs);
		}

		[Fact]
		public void CancelableActionWithTaskCompletesCancelsOrFaultsWithoutRethrowing()
		{
			using var dispatcher = new TestDispatcher();
			var factory = TestContainer.Build(dispatcher).Resolve<ICancelableActionFactory>();
			var runs = 0;

			var completed = factory.Create(() => runs++, CancellationToken.None);
			completed.ExecuteIfNotCanceled();
			Assert.Equal(TaskStatus.RanToCompletion, completed.Task.Status);

			// new CancellationToken(true) is already canceled: the action doesn't run and the Task
			// ends canceled, so runs keeps the 1 from the first action.
			var canceled = factory.Create(() => runs++, new CancellationToken(true));
			canceled.ExecuteIfNotCanceled();
			Assert.True(canceled.Task.IsCanceled);
			Assert.Equal(1, runs);

			var failure = new InvalidOperationException("step failed");
			var faulted = factory.Create(() => throw failure, CancellationToken.None);
			var output = ConsoleCapture.Run(faulted.ExecuteIfNotCanceled);
			// Task.Exception is an AggregateException whose inner exception has to be the thrown
			// object itself.
			Assert.Same(failure, faulted.Task.Exception.InnerException);
			// The log starts with a header line, followed by the exception's message.
			Assert.StartsWith("DummyLogger|Error|CancelableActionWithTask|Unhandled exception in CancelableActionWithTask" + Environment.NewLine
				+ "DummyLogger|Error|CancelableActionWithTask|step failed" + Environment.NewLine, output);
		}

		[Fact]
		public void PrivateCancellationTokenCancelsTheSystemTokenAndRunsHandlersOnce()
		{
			using var dispatcher = new TestDispatcher();
			var token = TestContainer.Build(dispatcher).Resolve<IPrivateCancellationTokenFactory>().Create();
			var publicToken = token.PublicToken;
			var events = new List<string>();
			Action onCanceled = () => events.Add("canceled " + publicToken.IsCanceled);
			publicToken.Canceled += onCanceled;
			// The same handler is added twice, yet the expected events show it running only once.
			publicToken.Canceled += onCanceled;
			// The Register callback is expected before the Canceled handler, and the handler
			// already sees IsCanceled as true.
			publicToken.Register(() => events.Add("registered"));

			var output = ConsoleCapture.Run(() =>
			{
				token.Cancel();
				// TryCancel on a token that is already canceled has to write nothing, unlike the
				// second Cancel in the next test.
				token.TryCancel();
			});

			Assert.Empty(output);
			Assert.True(token.IsCanceled);
			Assert.True(token.SystemThreadingToken.IsCancellationRequested);
			Assert.Equal(new[] { "registered", "canceled True" }, events);
			Assert.Throws<OperationCanceledException>(publicToken.ThrowIfCancellationRequested);

			var none = PublicCancellationToken.None;
			// None is never canceled, so these throwing handlers never run and
			// ThrowIfCancellationRequested doesn't throw.
			none.Canceled += () => throw new InvalidOperationException();
			none.Register(() => throw new InvalidOperationException());
			none.ThrowIfCancellationRequested();
			Assert.False(none.IsCanceled);
			Assert.Equal(CancellationToken.None, none.SystemThreadingToken);
		}

		[Fact]
		public void CancelTwiceAndCancelFromAnotherThreadAreReported()
		{
			using var dispatcher = new TestDispatcher();
			var factory = TestContainer.Build(dispatcher).Resolve<IPrivateCancellationTokenFactory>();
			var token = factory.Create();

			var output = ConsoleCapture.Run(() =>
			{
				token.Cancel();
				// A second Cancel has to end the output with an error line saying the token is
				// already disposed.
				token.Cancel();
			});
			Assert.EndsWith("DummyLogger|Error|PrivateCancellationToken|CancellationToken is already disposed" + Environment.NewLine, output);

			var other = factory.Create();
			output = ConsoleCapture.Run(() =>
			{
				// Canceling from a new thread logs a ThreadAssert error that names the test's own
				// thread id, and the cancel still takes effect.
				var thread = new Thread(other.Cancel);
				thread.Start();
				thread.Join();
			});
			Assert.Contains($"DummyLogger|Error|ThreadAssert|Thread assert in AssertThread. Is not thread {Environment.CurrentManagedThreadId}.", output);
			Assert.True(other.SystemThreadingToken.IsCancellationRequested);
		}
	}
}
