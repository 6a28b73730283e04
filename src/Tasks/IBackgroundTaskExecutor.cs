using System;
using System.Threading.Tasks;

namespace Core.Framework.Extension.Tasks
{
   /// <summary>
   /// A chain of thread-pool steps, each followed by a continuation on the main thread.
   /// </summary>
   public interface IBackgroundTaskExecutor : IDisposable
   {
      void Cancel();

      void ScheduleTaskWithContinuation<T>(Func<T> threadPoolFunc, Action<T> mainThreadContinuation, Action<Exception> exceptionHandlingContinuation);

      void ScheduleSingleTask(Func<Task> threadPoolTask, Action<Exception> exceptionHandlingContinuation);

      void ScheduleAsyncTaskWithContinuation<T>(Func<Task<T>> threadPoolFunc, Action<T> mainThreadContinuation, Action<Exception> exceptionHandlingContinuation);
   }
}
