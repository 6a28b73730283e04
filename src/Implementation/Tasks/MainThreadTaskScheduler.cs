/*
 * Task scheduler that posts each queued task to the main-thread dispatcher at middle priority and
 * runs it there. Inline execution is always refused, so a task bound to this scheduler never runs
 * synchronously on the calling thread. The scheduler also reports an empty list of scheduled
 * tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Cancellation;
using Core.Framework.Extension.Threading;

namespace Core.Framework.Extension.Implementation.Tasks
{
   public class MainThreadTaskScheduler : TaskScheduler
   {
      private readonly IMainThreadDispatcher _mainThreadDispatcher;

      public MainThreadTaskScheduler([NotNull] IMainThreadDispatcher mainThreadDispatcher)
      {
         _mainThreadDispatcher = mainThreadDispatcher;
      }

      protected override void QueueTask(Task task)
      {
         _mainThreadDispatcher.ExecuteAsync(() =>
         {
            TryExecuteTask(task);
         }, DispatcherPriority.Middle, PublicCancellationToken.None);
      }

      protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
      {
         return false;
      }

      protected override IEnumerable<Task> GetScheduledTasks()
      {
         return Enumerable.Empty<Task>();
      }
   }
}
