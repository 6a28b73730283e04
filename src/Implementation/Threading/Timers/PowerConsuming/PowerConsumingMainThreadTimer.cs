/*
 * DispatcherTimer bound to the main-thread dispatcher. The constructor only passes its three
 * dependencies to the base, so all scheduling, locking and tick delivery come from
 * DispatcherTimer.
 */
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;
using Core.Framework.Extension.Threading.Timers.PowerConsuming;

namespace Core.Framework.Extension.Implementation.Threading.Timers.PowerConsuming
{
   /// <summary>
   /// InstancePerDependency, so every resolve gives a new timer that runs on the main thread
   /// dispatcher.
   /// </summary>
   [Export(InstanceKind.InstancePerDependency, typeof(IDispatcherTimer), typeof(IPowerConsumingMainThreadTimer))]
   public class PowerConsumingMainThreadTimer : DispatcherTimer, IPowerConsumingMainThreadTimer
   {
      /// <summary>
      /// Public, unlike the protected base constructor, so both the container export and the
      /// factory can build it; timers resolved from the container are not added to a factory's set.
      /// </summary>
      public PowerConsumingMainThreadTimer([NotNull] IMainThreadDispatcher mainThreadDispatcher, [NotNull] ISystemTimersFactory systemTimersFactory, [NotNull] ITimerSessionFactory timerSessionFactory) :
         base(mainThreadDispatcher, systemTimersFactory, timerSessionFactory)
      {
      }
   }
}
