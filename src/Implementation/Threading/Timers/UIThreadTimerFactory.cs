/*
 * Single-instance factory for UI-thread timers. Each Create builds a new, stopped UIThreadTimer in
 * wait-for-completion mode and registers it, so disposing the factory disposes every timer it made
 * that is still alive.
 */
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   [Export(InstanceKind.SingleInstance, typeof(IUIThreadTimerFactory))]
   public class UIThreadTimerFactory : DispatcherTimerFactory, IUIThreadTimerFactory
   {
      private readonly ISystemTimersFactory _systemTimersFactory;
      private readonly IUIThreadDispatcher _threadDispatcher;
      private readonly ITimerSessionFactory _timerSessionFactory;

      public UIThreadTimerFactory([NotNull] IUIThreadDispatcher threadDispatcher, [NotNull] ISystemTimersFactory systemTimersFactory, [NotNull] ITimerSessionFactory timerSessionFactory)
      {
         _threadDispatcher = threadDispatcher;
         _systemTimersFactory = systemTimersFactory;
         _timerSessionFactory = timerSessionFactory;
      }

      [NotNull]
      public IUIThreadTimer Create()
      {
         // The schedule mode is fixed here. Callers set the interval, priority and handlers
         // themselves; until then the interval is TimeSpan.Zero and the priority is the enum's
         // default value.
         var dispatcherTimer = new UIThreadTimer(_threadDispatcher, _systemTimersFactory, _timerSessionFactory)
         {
            ScheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks
         };

         RegisterTimer(dispatcherTimer);

         return dispatcherTimer;
      }
   }
}
