/*
 * Task scheduler that hands each queued task to the UI-thread dispatcher at middle priority and
 * executes it there. Inline execution is refused every time, so a task bound here never runs
 * synchronously on the caller's thread. It also reports no scheduled tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Cancellation;
using Core.Framework.Extension.Threading;

namespace Core.Framework.Extension.Implementation.Tasks
{
   public class UIThreadTaskScheduler : TaskScheduler
   {
      private readonly IUIThreadDispatcher _uiThreadDispatcher;

      public UIThreadTaskScheduler([NotNull] IUIThreadDispatcher uiThreadDispatcher)
      {
         _uiThreadDispatcher = uiThreadDispatcher;
      }

      protected override void QueueTask(Task task)
      {
         _uiThreadDispatcher.ExecuteAsync(() =>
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
