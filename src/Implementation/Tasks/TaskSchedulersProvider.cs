/*
 * Builds three schedulers once per provider: the default thread-pool scheduler and two
 * dispatcher-backed schedulers, one for the main thread and one for the UI thread. They are
 * exposed as read-only properties shared by every consumer of the provider.
 */
using System.Threading.Tasks;
using Core.Framework.Extension.Tasks;
using Core.Framework.Extension.Threading;

namespace Core.Framework.Extension.Implementation.Tasks
{
   public class TaskSchedulersProvider : ITaskSchedulersProvider
   {
      public TaskSchedulersProvider(IMainThreadDispatcher mainThreadDispatcher, IUIThreadDispatcher uiThreadDispatcher)
      {
         ThreadPool = TaskScheduler.Default;
         MainThread = new MainThreadTaskScheduler(mainThreadDispatcher);
         UIThread = new UIThreadTaskScheduler(uiThreadDispatcher);
      }

      public TaskScheduler UIThread { get; }

      public TaskScheduler MainThread { get; }

      public TaskScheduler ThreadPool { get; }
   }
}
