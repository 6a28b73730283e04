/*
 * Single-instance factory that wraps a new System.Threading.Timer on each call. dueTime and period
 * are in milliseconds, and Timeout.Infinite (-1) gives a timer that stays idle until Change arms
 * it.
 */
using System;
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   [Export(InstanceKind.SingleInstance, typeof(ISystemTimersFactory))]
   public class SystemTimersFactory : ISystemTimersFactory
   {
      [NotNull]
      public ISystemTimer Create([NotNull] Action callback, int dueTime, int period)
      {
         return new SystemTimerWrapper(callback, dueTime, period);
      }
   }
}
