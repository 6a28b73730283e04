/*
 * Adapts System.Threading.Timer to ISystemTimer and drops the state argument, so callers pass a
 * plain Action. The callback runs on thread-pool threads, and calls can overlap when one run takes
 * longer than the period.
 */
using System;
using System.Threading;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   public class SystemTimerWrapper : ISystemTimer
   {
      private readonly Timer _timer;

      public SystemTimerWrapper([NotNull] Action callback, int dueTime, int period)
      {
         _timer = new Timer(s =>
         {
            callback();
         }, null, dueTime, period);
      }

      public bool Change(int dueTime, int period)
      {
         return _timer.Change(dueTime, period);
      }

      /// <summary>
      /// A TimeSpan of -1 ms means infinite, the same as Timeout.Infinite in the int overload.
      /// </summary>
      public bool Change(TimeSpan dueTime, TimeSpan period)
      {
         return _timer.Change(dueTime, period);
      }

      public void Dispose()
      {
         _timer.Dispose();
      }
   }
}
