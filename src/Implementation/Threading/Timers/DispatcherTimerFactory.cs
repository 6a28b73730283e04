/*
 * Base for timer factories. It keeps every timer it creates in a set so that Dispose can dispose
 * them all. A timer leaves the set through its Disposed event. Dispose copies the set and clears
 * it under the lock, then disposes the copies outside the lock.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   public abstract class DispatcherTimerFactory
   {
      private readonly object _lockObject = new object();
      private readonly HashSet<IDispatcherTimer> _timers = new HashSet<IDispatcherTimer>();

      protected void RegisterTimer([NotNull] IDispatcherTimer dispatcherTimer)
      {
         lock (_lockObject)
         {
            _timers.Add(dispatcherTimer);
            dispatcherTimer.Disposed += OnTimerDisposed;
         }
      }

      private void OnTimerDisposed(DispatcherTimer dispatcherTimer)
      {
         lock (_lockObject)
         {
            dispatcherTimer.Disposed -= OnTimerDisposed;
            _timers.Remove(dispatcherTimer);
         }
      }

      public void Dispose()
      {
         IDispatcherTimer[] timers;
         lock (_lockObject)
         {
            timers = _timers.ToArray();
            _timers.Clear();
         }

         // Each timer's Dispose raises Disposed, which calls OnTimerDisposed; the set is already
         // cleared, so that Remove finds nothing.
         foreach (var timer in timers)
         {
            timer.Dispose();
         }
      }
   }
}
