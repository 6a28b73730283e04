/*
 * Timer that fires on a thread-pool system timer but raises Tick on a dispatcher thread. OnTimer
 * passes each system tick to the current timer session, which posts it to the dispatcher, and
 * OnSessionTick then raises Tick. Each Start creates a new session and each Stop disposes it, so
 * ticks posted during an earlier run are dropped. In wait-for-completion mode the system timer is
 * paused from each fire until the handlers return. Start, Stop, the Priority and Interval setters
 * and both callbacks take the same lock.
 */
using System;
using System.Threading;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Extensions;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;

namespace Core.Framework.Extension.Implementation.Threading.Timers
{
   public class DispatcherTimer : IDispatcherTimer
   {
      private readonly object _lockObject = new object();
      private readonly ISystemTimer _systemTimer;
      private readonly IThreadDispatcher _threadDispatcher;
      private readonly ITimerSessionFactory _timerSessionFactory;
      private TimeSpan _interval;
      private TimerPriority _priority;
      private ITimerSession _session;

      protected DispatcherTimer([NotNull] IThreadDispatcher threadDispatcher, [NotNull] ISystemTimersFactory systemTimersFactory, [NotNull] ITimerSessionFactory timerSessionFactory)
      {
         _threadDispatcher = threadDispatcher;
         _timerSessionFactory = timerSessionFactory;
         // Created disarmed, with infinite due time and period; it first fires after Start calls
         // Change with the interval.
         _systemTimer = systemTimersFactory.Create(OnTimer, Timeout.Infinite, Timeout.Infinite);
      }

      public TimerPriority Priority
      {
         get { return _priority; }
         // A change while running restarts the timer, so the new session posts with the new
         // priority; the restart also resets the countdown.
         set
         {
            lock (_lockObject)
            {
               _priority = value;
               RestartIfStarted();
            }
         }
      }

      public TimeSpan Interval
      {
         get
         {
            return _interval;
         }
         set
         {
            lock (_lockObject)
            {
               // Checked in milliseconds. Example: 50 days is 4,320,000,000 ms, which exceeds
               // uint.MaxValue (4,294,967,295), so it throws.
               if (value.TotalMilliseconds >= uint.MaxValue)
               {
                  throw new ArgumentOutOfRangeException($"{nameof(Interval)} is too large. Value must be less that {uint.MaxValue} milliseconds");
               }

               // Timeout.Infinite is -1, so exactly -1 ms passes and makes the system timer never
               // fire, while -2 ms throws.
               if (value.TotalMilliseconds < Timeout.Infinite)
               {
                  throw new ArgumentOutOfRangeException($"{nameof(Interval)} must be either non-negative and less than or equal to uint.MaxValue or -1");
               }

               // Setting the same value does nothing, so it neither restarts a running timer nor
               // resets its countdown.
               if (_interval == value)
               {
                  return;
               }

               _interval = value;
               RestartIfStarted();
            }
         }
      }

      public bool IsStarted { get; private set; }

      public bool IsDisposed { get; private set; }

      public ScheduleMode ScheduleMode { get; set; }

      /// <summary>
      /// Calling Start on a running timer does nothing. Because each start gets a new session,
      /// ticks posted before a Stop cannot reach handlers after a restart.
      /// </summary>
      public void Start()
      {
         lock (_lockObject)
         {
            if (IsStarted)
            {
               return;
            }

            IsStarted = true;
            _session = _timerSessionFactory.Create(_threadDispatcher);
            _session.Tick += OnSessionTick;

            StartThreadingTimer();
         }
      }

      public void Stop()
      {
         lock (_lockObject)
         {
            if (!IsStarted)
            {
               return;
            }

            // The session is detached and disposed first, so ticks already posted to the
            // dispatcher are dropped when they run.
            _session.Tick -= OnSessionTick;
            _session.Dispose();

            IsStarted = false;

            StopThreadingTimer();
         }
      }

      public event Action<DispatcherTimer> Disposed;

      public event Action Tick;

      /// <summary>
      /// Called by the setters while they hold the lock. Stop and Start take the same lock again,
      /// which Monitor allows on the same thread.
      /// </summary>
      private void RestartIfStarted()
      {
         if (!IsStarted)
         {
            return;
         }

         Stop();
         Start();
      }

      private void StopThreadingTimer()
      {
         _systemTimer.Change(Timeout.Infinite, Timeout.Infinite);
      }

      private void StartThreadingTimer()
      {
         // Interval is used as both due time and period. In wait-for-completion mode OnTimer
         // cancels the period after each fire, so the timer is in effect one-shot per tick.
         _systemTimer.Change(Interval, Interval);
      }

      /// <summary>
      /// Runs on a thread-pool thread. The IsStarted check drops callbacks that were already
      /// running when Stop ran.
      /// </summary>
      private void OnTimer()
      {
         lock (_lockObject)
         {
            if (!IsStarted)
            {
               return;
            }

            if (ScheduleMode == ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
            {
               StopThreadingTimer();
            }

            // Posts the tick instead of raising it here, so handlers run on the dispatcher thread
            // at the mapped priority.
            _session.RaiseTickPostponed(Priority);
         }
      }

      /// <summary>
      /// Runs on the dispatcher thread while holding the lock, so handlers never run at the same
      /// time as Start, Stop or the setters. A handler that calls Stop on this thread re-enters the
      /// lock.
      /// </summary>
      private void OnSessionTick()
      {
         lock (_lockObject)
         {
            if (!IsStarted)
               return;

            Tick.Raise();

            // IsStarted is read again because a Tick handler may have stopped the timer. Re-arming
            // only after the handlers return keeps ticks at least one interval apart.
            if (ScheduleMode == ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks && IsStarted)
            {
               StartThreadingTimer();
            }
         }
      }

      /// <summary>
      /// A second call returns early. Clearing Tick releases the handlers, and Disposed lets the
      /// owning factory remove the timer from its set.
      /// </summary>
      public void Dispose()
      {
         if (IsDisposed)
         {
            return;
         }

         IsDisposed = true;

         Stop();
         _systemTimer.Dispose();

         Tick = null;

         Disposed?.Invoke(this);
      }
   }
}
