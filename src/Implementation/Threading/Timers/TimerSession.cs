/*
 * Posts timer ticks to a dispatcher thread and raises Tick there, unless the session was disposed
 * in between. Dispose only sets a flag, so ticks already queued are skipped when they run rather
 * than removed from the dispatcher queue.
 */
using System;
using System.Threading;
using Core.Framework.Extension.Extensions;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   public class TimerSession : ITimerSession
   {
      private readonly IThreadDispatcher _threadDispatcher;
      bool _isDisposed;

      public TimerSession(IThreadDispatcher threadDispatcher)
      {
         _threadDispatcher = threadDispatcher;
      }

      public void RaiseTickPostponed(TimerPriority priority)
      {
         // CancellationToken.None means the posted work is never cancelled; the disposed check in
         // RaiseTick is its only gate.
         _threadDispatcher.ExecuteAsync(RaiseTick,
            priority.ToDispatcherPriority(),
            CancellationToken.None);
      }

      private void RaiseTick()
      {
         if (_isDisposed)
         {
            return;
         }

         Tick.Raise();
      }

      public void Dispose()
      {
         _isDisposed = true;
      }

      public event Action Tick;
   }
}
