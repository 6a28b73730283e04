/*
 * Declares task creation and continuations in the shape of Task.Run, TaskFactory.StartNew,
 * ContinueWith and ContinueWhenAll. Except for TaskRun, every call takes its TaskScheduler
 * explicitly, so the caller names where each step runs, for instance with a scheduler from
 * ITaskSchedulersProvider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Framework.Extension.Tasks
{
   public interface ITaskFactory
   {
      /// <summary>
      /// TaskRun is the only call here without a scheduler parameter.
      /// </summary>
      Task TaskRun(Func<Task> action, CancellationToken cancellationToken);

      Task StartNew(Action action, TaskScheduler scheduler);

      Task StartNew(Action action, CancellationToken cancellationToken, TaskScheduler scheduler);

      Task<T> StartNew<T>(Func<T> func, CancellationToken cancellationToken, TaskScheduler scheduler);

      Task ContinueWith(Task task, Action<Task> continuationAction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

      Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

      Task<TResult> ContinueWith<T, TResult>(Task<T> task, Func<Task<T>, TResult> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

      Task<TResult> ContinueWith<TResult>(Task task, Func<Task, TResult> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

      Task<T> ContinueWhenAll<T>(Task[] tasks, Func<Task[], T> continuationFunction, CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

      /// <summary>
      /// Unlike ContinueWith, HandleExceptions takes no token or continuation options, only the
      /// task, the action and a scheduler.
      /// </summary>
      Task HandleExceptions(Task task, Action<Task> continuationAction, TaskScheduler taskScheduler);

      Task HandleExceptions<T>(Task<T> task, Action<Task<T>> continuationAction, TaskScheduler taskScheduler);
   }
}
