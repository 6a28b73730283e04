/*
 * Tests the task factory, the scheduler provider and the background task executor, taken from a
 * test container whose main and UI dispatchers are TestDispatcher threads that record the priority
 * of each posted item. The executor tests schedule work from inside the main dispatcher. They
 * check step ordering, continuations on the main thread, failure handling and cancellation through
 * a concurrent event queue. Waits use a shared ten-second timeout so a hung chain fails instead of
 * blocking.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Core.Framework.Extension.Tasks;
using Core.Framework.Extension.Threading;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class TaskTests
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

		[Fact]
		public void TaskSchedulersRunTasksThroughTheHandedInDispatchers()
		{
			using var mainThread = new TestDispatcher();
			using var uiThread = new TestDispatcher();
			var container = TestContainer.Build(mainThread, uiThread);
			var factory = container.Resolve<ITaskFactory>();
			var schedulers = container.Resolve<ITaskSchedulersProvider>();

			// The thread-pool scheduler is the default scheduler, while the main and UI schedulers
			// each post one item through their dispatcher at Middle priority.
			Assert.Same(TaskScheduler.Default, schedulers.ThreadPool);
			Assert.Equal(mainThread.ThreadId, factory.StartNew(() => Environment.CurrentManagedThreadId, CancellationToken.None, schedulers.MainThread).Result);
			Assert.Equal(uiThread.ThreadId, factory.StartNew(() => Environment.CurrentManagedThreadId, CancellationToken.None, schedulers.UIThread).Result);
			Assert.Equal(DispatcherPriority.Middle, Assert.Single(mainThread.Priorities));
			Assert.Equal(DispatcherPriority.Middle, Assert.Single(uiThread.Priorities));
		}

		[Fact]
		public void TaskFactoryWrappersPassTokenOptionsAndScheduler()
		{
			using var mainThread = new TestDispatcher();
			var factory = TestContainer.Build(mainThread).Resolve<ITaskFactory>();
			var pool = TaskScheduler.Default;
			var runs = 0;

			factory.StartNew(() => runs++, pool).Wait();
			factory.StartNew(() => runs++, CancellationToken.None, pool).Wait();
			factory.TaskRun(async () =>
			{
				await Task.Yield();
				runs++;
			}, CancellationToken.None).Wait();
			Assert.Equal(3, runs);
			// A token that is already canceled makes the task canceled without running it, so Wait
			// throws AggregateException.
			var canceled = factory.StartNew(() => 1, new CancellationToken(true), pool);
			Assert.Throws<AggregateException>(() => canceled.Wait());
			Assert.True(canceled.IsCanceled);

			Assert.Equal(2, factory.ContinueWith(Task.FromResult(1), task => task.Result + 1, CancellationToken.None, TaskContinuationOptions.None, pool).Result);
			Assert.Equal(3, factory.ContinueWith(Task.CompletedTask, task => 3, CancellationToken.None, TaskContinuationOptions.None, pool).Result);
			Assert.Equal(2, factory.ContinueWhenAll(new Task[] { Task.CompletedTask, Task.CompletedTask }, tasks => tasks.Length, CancellationToken.None, TaskContinuationOptions.None, pool).Result);

			var handled = 0;
			// The handler runs only for a faulted task. For a task that succeeds the returned
			// continuation is canceled, and handled stays at 1.
			factory.HandleExceptions(Task.FromException(new InvalidOperationException()), task => handled++, pool).Wait();
			var skipped = factory.HandleExceptions(Task.FromResult(1), task => handled++, pool);
			Assert.Throws<AggregateException>(() => skipped.Wait());
			Assert.True(skipped.IsCanceled);
			Assert.Equal(1, handled);
		}

		[Fact]
		public void BackgroundStepsRunInOrderWithContinuationsOnTheMainThread()
		{
			using var mainThread = new TestDispatcher();
			var executor = TestContainer.Build(mainThread).Resolve<IBackgroundTaskExecutor>();
			var events = new ConcurrentQueue<string>();
			using var done = new ManualResetEventSlim();
			string Where() => Environment.CurrentManagedThreadId == mainThread.ThreadId ? "main" : "pool";
			Action<Exception> fail = exception => events.Enqueue("failed " + exception);

			// All four calls are made on the main dispatcher thread.
			mainThread.Invoke(() =>
			{
				// Step 1 sleeps 20 ms, yet step 3 still waits for it and for the continuations
				// before it, so steps run one after another rather than in parallel.
				executor.ScheduleTaskWithContinuation(() =>
				{
					Thread.Sleep(20);
					events.Enqueue("step 1 " + Where());
					return 1;
				}, result => events.Enqueue($"continuation {result} {Where()}"), fail);
				// The async overload awaits the returned task and passes its result, 2, to the
				// continuation.
				executor.ScheduleAsyncTaskWithContinuation(async () =>
				{
					await Task.Delay(5);
					return 2;
				}, result => events.Enqueue($"continuation {result} {Where()}"), fail);
				// A single task has no continuation, only the failure handler.
				executor.ScheduleSingleTask(() =>
				{
					events.Enqueue("step 3 " + Where());
					return Task.CompletedTask;
				}, fail);
				executor.ScheduleTaskWithContinuation(() => 4, result =>
				{
					events.Enqueue($"continuation {result} {Where()}");
					done.Set();
				}, fail);
			});

			Assert.True(done.Wait(Timeout));
			Assert.Equal(new[] { "step 1 pool", "continuation 1 main", "continuation 2 main", "step 3 pool", "continuation 4 main" }, events);
		}

		[Fact]
		public void AFailingStepOrContinuationResetsTheChainAndCallsTheHandler()
		{
			using var mainThread = new TestDispatcher();
			var executor = TestContainer.Build(mainThread).Resolve<IBackgroundTaskExecutor>();
			var events = new ConcurrentQueue<string>();
			using var handled = new BlockingCollection<Exception>();

			mainThread.Invoke(() =>
			{
				// A throwing step reaches the handler wrapped in AggregateException, and the
				// continuation of the step queued after it never runs.
				executor.ScheduleTaskWithContinuation<int>(() => throw new InvalidOperationException("step"), result => events.Enqueue("continuation 1"), handled.Add);
				executor.ScheduleTaskWithContinuation(() => 2, result => events.Enqueue("continuation 2"), handled.Add);
			});
			Assert.True(handled.TryTake(out var stepFailure, Timeout));
			Assert.IsType<InvalidOperationException>(Assert.IsType<AggregateException>(stepFailure).InnerException);

			mainThread.Invoke(() =>
			{
				// A throwing continuation reaches the handler unwrapped, and again the next queued
				// step's continuation is dropped.
				executor.ScheduleTaskWithContinuation(() => 3, result => throw new ArgumentException("continuation"), handled.Add);
				executor.ScheduleTaskWithContinuation(() => 4, result => events.Enqueue("continuation 4"), handled.Add);
			});
			Assert.True(handled.TryTake(out var continuationFailure, Timeout));
			Assert.IsType<ArgumentException>(continuationFailure);

			// The sleep and the empty Invoke let late work on the pool and on the main dispatcher
			// finish before checking that nothing else ran.
			Thread.Sleep(100);
			mainThread.Invoke(() => { });
			Assert.Empty(events);
			Assert.Empty(handled);
		}

		[Fact]
		public void CancelStopsTheQueuedStepsAndContinuations()
		{
			using var mainThread = new TestDispatcher();
			var executor = TestContainer.Build(mainThread).Resolve<IBackgroundTaskExecutor>();
			var events = new ConcurrentQueue<string>();
			using var gate = new ManualResetEventSlim();

			mainThread.Invoke(() =>
			{
				// The first step blocks on the gate, so Cancel comes while both steps are queued.
				// Only the step scheduled after Cancel completes, leaving its continuation as the
				// single event.
				executor.ScheduleTaskWithContinuation(() => gate.Wait(Timeout), result => events.Enqueue("continuation 1"), exception => events.Enqueue("failed"));
				executor.ScheduleTaskWithContinuation(() => events.Count, result => events.Enqueue("continuation 2"), exception => events.Enqueue("failed"));
				executor.Cancel();
				executor.ScheduleTaskWithContinuation(() => 3, result => events.Enqueue("continuation 3"), exception => events.Enqueue("failed"));
			});
			gate.Set();

			// Waits for the first event, then gives any dropped work time to show up.
			Assert.True(SpinWait.SpinUntil(() => !events.IsEmpty, Timeout));
			Thread.Sleep(100);
			mainThread.Invoke(() => { });
			Assert.Equal(new[] { "continuation 3" }, events);
		}
	}
}
