/*
 * Single-instance factory that gives DispatcherTimer a new TimerSession bound to the given
 * dispatcher on each Start, so every run of a timer gets its own tick gate that it can dispose.
 */
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   [Export(InstanceKind.SingleInstance, typeof(ITimerSessionFactory))]
   public class TimerSessionFactory : ITimerSessionFactory
   {
      [NotNull]
      public ITimerSession Create([NotNull] IThreadDispatcher threadDispatcher)
      {
         return new TimerSession(threadDispatcher);
      }
   }
}
