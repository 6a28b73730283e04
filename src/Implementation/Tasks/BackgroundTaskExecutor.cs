/*
 * Runs work on the thread pool and hands each result to a continuation on the main thread. Each
 * newly scheduled job is chained after the previous job's main-thread continuation, so jobs run
 * one after another in scheduling order. Two fields are shared across calls: a
 * CancellationTokenSource and the last main-thread task. Both are created lazily and reset by
 * Cancel. A fault or cancellation anywhere tears the chain down, so the next schedule starts a
 * fresh chain with a new token, and exceptions reach the caller's handler on the main thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Tasks;

namespace Core.Framework.Extension.Implementation.Tasks
{
   [Export(InstanceKind.InstancePerDependency, typeof(IBackgroundTaskExecutor))]
   public class BackgroundTaskExecutor : IBackgroundTaskExecutor
   {
      private readonly ITaskFactory _taskFactory;
      private readonly ITaskSchedulersProvider _taskSchedulersProvider;
      /// <summary>
      /// Null between chains. It is created by the first schedule call after construction or after
      /// Cancel, and its token is shared by every task in the current chain.
      /// </summary>
      private CancellationTokenSource _cancellationTokenSource;
      /// <summary>
      /// Main-thread continuation of the most recently scheduled job. The next job's background
      /// work is attached to it with OnlyOnRanToCompletion, so that work starts only after this
      /// continuation completes normally.
      /// </summary>
      private Task _lastTask;

      public BackgroundTaskExecutor([NotNull] ITaskFactory taskFactory, [NotNull] ITaskSchedulersProvider taskSchedulersProvider)
      {
         _taskFactory = taskFactory;
         _taskSchedulersProvider = taskSchedulersProvider;
      }

      /// <summary>
      /// Passing this as the exception handler rethrows the failure, wrapped in a new
      /// AggregateException, from inside the main-thread continuation.
      /// </summary>
      public static Action<Exception> RethrowException => exception =>
      {
         throw new AggregateException(exception);
      };

      /// <summary>
      /// Signals cancellation to every pending task in the current chain, then drops the chain so
      /// later schedule calls build an independent one. It returns at once when no chain exists, so
      /// repeated calls do nothing.
      /// </summary>
      public void Cancel()
      {
         if (_cancellationTokenSource == null)
         {
            return;
         }

         _cancellationTokenSource.Cancel();

         Cleanup();
      }

      public void ScheduleTaskWithContinuation<T>([NotNull] Func<T> threadPoolFunc,
         [NotNull] Action<T> mainThreadContinuation,
         [NotNull] Action<Exception> exceptionHandlingContinuation)
      {
         // While a chain is running its token is reused, so this job is cancelled together with
         // the earlier ones.
         RecreateCancellationTokenIfNeeded();

         Task<T> backgroundTask;
         if (_lastTask != null)
         {
            // If the previous continuation was cancelled, this task ends cancelled too, and the
            // non-success continuation in ScheduleTaskInner resets the chain.
            backgroundTask = _taskFactory.ContinueWith(_lastTask, task => threadPoolFunc(), _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
               _taskSchedulersProvider.ThreadPool);
         }
         else
         {
            backgroundTask = _taskFactory.StartNew(threadPoolFunc, _cancellationTokenSource.Token, _taskSchedulersProvider.ThreadPool);
         }

         ScheduleTaskInner(mainThreadContinuation, exceptionHandlingContinuation, backgroundTask);
      }

      /// <summary>
      /// Fits a result-less async job onto the generic path: it returns null and passes an empty
      /// main-thread continuation, so only ordering and exception handling apply.
      /// </summary>
      public void ScheduleSingleTask([NotNull] Func<Task> threadPoolTask, [NotNull] Action<Exception> exceptionHandlingContinuation)
      {
         ScheduleAsyncTaskWithContinuation<object>(async () =>
         {
            await threadPoolTask();
            return null;
         }, o =>
         {
         }, exceptionHandlingContinuation);
      }

      public void ScheduleAsyncTaskWithContinuation<T>([NotNull] Func<Task<T>> threadPoolFunc,
         [NotNull] Action<T> mainThreadContinuation,
         [NotNull] Action<Exception> exceptionHandlingContinuation)
      {
         RecreateCancellationTokenIfNeeded();

         Task<T> backgroundTask;
         if (_lastTask != null)
         {
            // Unwrap turns the Task<Task<T>> produced by the async delegate into a Task<T> that
            // completes when the awaited work does. Without it the chain would move on as soon as
            // the delegate returned its task.
            backgroundTask = _taskFactory.ContinueWith(_lastTask, task => threadPoolFunc(), _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, _taskSchedulersProvider.ThreadPool)
               .Unwrap();
         }
         else
         {
            backgroundTask = _taskFactory.StartNew(threadPoolFunc, _cancellationTokenSource.Token, _taskSchedulersProvider.ThreadPool)
               .Unwrap();
         }

         ScheduleTaskInner(mainThreadContinuation, exceptionHandlingContinuation, backgroundTask);
      }

      /// <summary>
      /// Attaches two main-thread continuations to the background task. One handles every
      /// non-success outcome; the other delivers the result and becomes the new chain tail.
      /// </summary>
      private void ScheduleTaskInner<T>([NotNull] Action<T> mainThreadContinuation,
         [NotNull] Action<Exception> exceptionHandlingContinuation,
         [NotNull] Task<T> backgroundTask)
      {
         // fire exception continuation on main thread
         var cancellationTokenSource = _cancellationTokenSource;
         // The source captured just above lets this continuation tell whether Cancel has since
         // replaced the chain. CancellationToken.None keeps it able to run after the chain's token
         // is cancelled, so a fault is still reported.
         _taskFactory.ContinueWith(backgroundTask, task =>
         {
            // Any non-success, including cancellation, resets the chain, unless a newer chain has
            // already replaced it. The handler is called only when there is an exception, so a
            // plain cancel calls no handler.
            if (cancellationTokenSource == _cancellationTokenSource)
            {
               Cancel();
            }
            if (task.Exception != null)
            {
               exceptionHandlingContinuation(task.Exception);
            }
         }, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion, _taskSchedulersProvider.MainThread);

         // If the chain was cleared after the fault continuation was attached, no result
         // continuation is added and _lastTask stays null.
         if (_cancellationTokenSource == null)
         {
            return;
         }

         // The token is captured so the continuation checks the chain it was scheduled in. A
         // Cancel that comes after the background work finished still stops result delivery
         // through the IsCancellationRequested check below.
         var mainThreadTaskToken = _cancellationTokenSource.Token;
         var mainTask = _taskFactory.ContinueWith(backgroundTask, task =>
         {
            if (mainThreadTaskToken.IsCancellationRequested)
            {
               return;
            }

            try
            {
               mainThreadContinuation(task.Result);
            }
            catch (Exception exception)
            {
               // A throwing result handler first cancels the chain, so jobs already queued behind
               // this one are cancelled before the handler sees the exception.
               Cancel();

               exceptionHandlingContinuation(exception);
            }
         }, mainThreadTaskToken, TaskContinuationOptions.OnlyOnRanToCompletion, _taskSchedulersProvider.MainThread);

         // mainTask catches handler exceptions, so the next job's OnlyOnRanToCompletion link is
         // broken only by cancellation.
         _lastTask = mainTask;
      }

      private void RecreateCancellationTokenIfNeeded()
      {
         if (_cancellationTokenSource == null)
         {
            _cancellationTokenSource = new CancellationTokenSource();
         }
      }

      /// <summary>
      /// Forgets the chain tail and disposes the source, so the next schedule call creates a new
      /// one through RecreateCancellationTokenIfNeeded.
      /// </summary>
      private void Cleanup()
      {
         _lastTask = null;

         _cancellationTokenSource.Dispose();
         _cancellationTokenSource = null;
      }

      /// <summary>
      /// Disposing cancels all pending work in the current chain.
      /// </summary>
      public void Dispose()
      {
         Cancel();
      }
   }
}
