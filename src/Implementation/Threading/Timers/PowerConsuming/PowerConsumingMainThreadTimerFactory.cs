/*
 * Single-instance factory for main-thread timers. Each Create builds a new
 * PowerConsumingMainThreadTimer, sets its schedule mode and registers it with the base set, so
 * disposing the factory disposes every live timer it made. The second overload also sets interval,
 * handler and priority, and can start the timer.
 */
using System;
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;
using Core.Framework.Extension.Threading.Timers.PowerConsuming;

namespace Core.Framework.Extension.Implementation.Threading.Timers.PowerConsuming
{
   [Export(InstanceKind.SingleInstance, typeof(IPowerConsumingMainThreadTimerFactory))]
   public class PowerConsumingMainThreadTimerFactory : DispatcherTimerFactory, IPowerConsumingMainThreadTimerFactory
   {
      private readonly ISystemTimersFactory _systemTimersFactory;
      private readonly IMainThreadDispatcher _threadDispatcher;
      private readonly ITimerSessionFactory _timerSessionFactory;

      public PowerConsumingMainThreadTimerFactory([NotNull] IMainThreadDispatcher threadDispatcher,
         [NotNull] ISystemTimersFactory systemTimersFactory,
         [NotNull] ITimerSessionFactory timerSessionFactory)
      {
         _threadDispatcher = threadDispatcher;
         _systemTimersFactory = systemTimersFactory;
         _timerSessionFactory = timerSessionFactory;
      }

      [NotNull]
      public IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
      {
         var dispatcherTimer = new PowerConsumingMainThreadTimer(_threadDispatcher, _systemTimersFactory, _timerSessionFactory)
         {
            ScheduleMode = scheduleMode
         };

         RegisterTimer(dispatcherTimer);

         return dispatcherTimer;
      }

      [NotNull]
      public IPowerConsumingMainThreadTimer Create([NotNull] Action onTick, TimeSpan interval, bool started = false, TimerPriority priority = TimerPriority.Normal, ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
      {
         // The timer is registered before its interval is set, so if the Interval setter throws,
         // the timer is still in the set and is disposed with the factory.
         var dispatcherTimer = Create(scheduleMode);
         // Settings are applied while the timer is still stopped, so the Interval and Priority
         // setters skip their restart, and the system timer is armed once, with the final values,
         // by Start.
         dispatcherTimer.Interval = interval;
         dispatcherTimer.Tick += onTick;
         dispatcherTimer.Priority = priority;
         if (started)
         {
            dispatcherTimer.Start();
         }

         return dispatcherTimer;
      }
   }
}
