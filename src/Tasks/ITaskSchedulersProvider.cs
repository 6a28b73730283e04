/*
 * Exposes three TaskSchedulers: one for the UI thread, one for the main thread and one for the
 * pool.
 */
using System.Threading.Tasks;

namespace Core.Framework.Extension.Tasks
{
   public interface ITaskSchedulersProvider
   {
      TaskScheduler UIThread { get; }

      TaskScheduler MainThread { get; }

      TaskScheduler ThreadPool { get; }
   }
}
