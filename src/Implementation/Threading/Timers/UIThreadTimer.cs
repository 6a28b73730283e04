/*
 * DispatcherTimer bound to the UI-thread dispatcher. It adds no behaviour of its own, so the base
 * class delivers its ticks on the UI thread.
 */
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   public class UIThreadTimer : DispatcherTimer, IUIThreadTimer
   {
      public UIThreadTimer([NotNull] IUIThreadDispatcher threadDispatcher, [NotNull] ISystemTimersFactory systemTimersFactory, [NotNull] ITimerSessionFactory timerSessionFactory) : base(threadDispatcher, systemTimersFactory, timerSessionFactory)
      {
      }
   }
}
