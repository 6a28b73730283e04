/*
 * Instance wrapper over Task.Run, Task.Factory and Task.ContinueWith, so task creation goes
 * through the injectable ITaskFactory. Each method forwards its arguments unchanged, with two
 * exceptions: every StartNew passes TaskCreationOptions.None, and the overload without a token
 * also passes CancellationToken.None.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Tasks;

namespace Core.Framework.Extension.Implementation.Tasks
{
   public sealed class TaskFactory : ITaskFactory
   {
      /// <summary>
      /// With a Func&lt;Task&gt;, Task.Run returns a proxy task that completes when the inner task
      /// completes, and it always uses the default thread-pool scheduler.
      /// </summary>
      public Task TaskRun([NotNull] Func<Task> action, CancellationToken cancellationToken)
      {
         return Task.Run(action, cancellationToken);
      }

      public Task StartNew([NotNull] Action action, [NotNull] TaskScheduler scheduler)
      {
         return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
      }


      public Task StartNew([NotNull] Action action, CancellationToken cancellationToken, [NotNull] TaskScheduler scheduler)
      {
         return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, scheduler);
      }

      /// <summary>
      /// With an async delegate, T is itself a Task, so the result is a nested task that callers
      /// must Unwrap, as BackgroundTaskExecutor does.
      /// </summary>
      public Task<T> StartNew<T>([NotNull] Func<T> func, CancellationToken cancellationToken, [NotNull] TaskScheduler scheduler)
      {
         return Task.Factory.StartNew(func, cancellationToken, TaskCreationOptions.None, scheduler);
      }

      /// <summary>
      /// The token cancels the continuation itself, not the antecedent. The continuation options
      /// decide which antecedent states let it run; when they rule it out, the returned task ends
      /// cancelled.
      /// </summary>
      public Task ContinueWith([NotNull] Task task, [NotNull] Action<Task> continuationAction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, [NotNull] TaskScheduler taskScheduler)
      {
         return task.ContinueWith(continuationAction, cancellationToken, continuationOptions, taskScheduler);
      }

      public Task ContinueWith<T>([NotNull] Task<T> task, [NotNull] Action<Task<T>> continuationAction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, [NotNull] TaskScheduler taskScheduler)
      {
         return task.ContinueWith(continuationAction, cancellationToken, continuationOptions, taskScheduler);
      }

      public Task<TResult> ContinueWith<T, TResult>([NotNull] Task<T> task, [NotNull] Func<Task<T>, TResult> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, [NotNull] TaskScheduler taskScheduler)
      {
         return task.ContinueWith(continuationFunction, cancellationToken, continuationOptions, taskScheduler);
      }

      public Task<TResult> ContinueWith<TResult>([NotNull] Task task, [NotNull] Func<Task, TResult> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, [NotNull] TaskScheduler taskScheduler)
      {
         return task.ContinueWith(continuationFunction, cancellationToken, continuationOptions, taskScheduler);
      }

      /// <summary>
      /// The continuation receives the whole array once every task has finished, in any final
      /// state.
      /// </summary>
      public Task<T> ContinueWhenAll<T>([NotNull] Task[] tasks, [NotNull] Func<Task[], T> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, [NotNull] TaskScheduler taskScheduler)
      {
         return Task.Factory.ContinueWhenAll(tasks, continuationFunction, cancellationToken, continuationOptions, taskScheduler);
      }

      /// <summary>
      /// The action runs only when the task faults. On success or cancellation the returned
      /// continuation ends cancelled, so awaiting it throws TaskCanceledException.
      /// </summary>
      public Task HandleExceptions([NotNull] Task task, [NotNull] Action<Task> continuationAction, [NotNull] TaskScheduler taskScheduler)
      {
         return ContinueWith(task, continuationAction, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, taskScheduler);
      }

      /// <summary>
      /// Generic form of the overload above; the action receives the typed task, with the same
      /// OnlyOnFaulted rule.
      /// </summary>
      public Task HandleExceptions<T>([NotNull] Task<T> task, [NotNull] Action<Task<T>> continuationAction, [NotNull] TaskScheduler taskScheduler)
      {
         return ContinueWith(task, continuationAction, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, taskScheduler);
      }
   }
}
