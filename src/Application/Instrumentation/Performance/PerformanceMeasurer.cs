/*
 * Builds per-thread trees of nested timing measures. Each thread keeps its own stack of open
 * measures, and a new measure becomes a child of the top of that stack. When the stack is empty, a
 * root measure named after the thread is created and registered first. The measurer moves from
 * Created to Active on Start, and to Stopped on StopToCollectMeasuring. In Created, measures are
 * timed but not linked into their parent's children, and once Stopped a shared dummy measure is
 * returned. Closing a measure pops it from the calling thread's stack through
 * RemoveCurrentMeasure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public class PerformanceMeasurer : IPerformanceMeasurer
    {
        /// <summary>
        /// Thread-local stack of open measures, with the thread's root at the bottom; each thread
        /// gets its own empty list on first use.
        /// </summary>
        private readonly ThreadLocal<List<IPerformanceMeasure>> _currentThreadMeasures;

        /// <summary>
        /// Every thread root created so far, guarded by _rootMeasuresLock because threads add to it
        /// concurrently.
        /// </summary>
        private readonly List<IPerformanceMeasure> _rootMeasures;
        private readonly object _rootMeasuresLock = new object();

        private IPerformanceMeasure _activatedMeasure;
        private State _state;
        private IPerformanceMeasure _windowShownMeasure;

        public PerformanceMeasurer()
        {
            _state = State.Created;

            _rootMeasures = new List<IPerformanceMeasure>();

            _currentThreadMeasures = new ThreadLocal<List<IPerformanceMeasure>>(() => new List<IPerformanceMeasure>());
        }
        
        public IReadOnlyList<IPerformanceMeasure> GetRootMeasures()
        {
            lock (_rootMeasuresLock)
            {
                // Returns a snapshot array, so callers can enumerate it while other threads add
                // roots.
                return _rootMeasures.ToArray();
            }
        }

        public void Start()
        {
            _state = State.Active;

            // Both measures open on the calling thread, so "Window is shown" is pushed on top of
            // "Application activated" and becomes its child.
            _activatedMeasure = MeasureInternal("Application activated", PerformanceEventLevel.Important, PerformanceEventKind.Root);

            _windowShownMeasure = MeasureInternal("Window is shown", PerformanceEventLevel.Important, PerformanceEventKind.Root);
        }

        public IDisposable Measure(string name, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
        {
            return MeasureInternal(name, level, kind).DisposableAccessor;
        }

        [DebuggerStepThrough]
        public void Measure(Action action, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
        {
            // Without a name, the label comes from the delegate, for example "Loader.Parse" for an
            // instance method.
            using (MeasureInternal(name ?? GetNameFromDelegate(action), level, kind).DisposableAccessor)
            {
                action.Invoke();
            }
        }

        public void Measure<T>(Action<T> action, T parameter, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
        {
            using (MeasureInternal(name ?? GetNameFromDelegate(action), level, kind).DisposableAccessor)
            {
                action.Invoke(parameter);
            }
        }
        
        public T Measure<T>(Func<T> func, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
        {
            // The using block disposes the measure even if the delegate throws, so the measure is
            // always closed.
            using (MeasureInternal(name ?? GetNameFromDelegate(func), level, kind).DisposableAccessor)
            {
                return func.Invoke();
            }
        }

        public void StopWindowShown()
        {
            _windowShownMeasure?.Stop();
        }

        public void StopActivated()
        {
            _activatedMeasure?.Stop();
        }

        public void StopToCollectMeasuring()
        {
            // Nothing here leaves Stopped, so later requests get the dummy measure, while measures
            // already open still stop normally.
            _state = State.Stopped;
        }

        public void RemoveCurrentMeasure(IPerformanceMeasure measure)
        {
            _currentThreadMeasures.Value.Remove(measure);
        }

        public bool StopCurrentWithName(string name)
        {
            var currentMeasures = _currentThreadMeasures.Value;

            if (currentMeasures.Count == 0)
            {
                return false;
            }

            // Picks the most recently opened measure with that name; any measures opened after it
            // stay on the stack.
            var measureToStop = currentMeasures.LastOrDefault(performanceMeasure => performanceMeasure.Name == name);

            if (measureToStop == null)
            {
                return false;
            }

            measureToStop.Stop();
            return true;
        }

        /// <summary>
        /// Zero before Start, and zero until the activated measure is stopped, because elapsed time
        /// is stored only on Stop.
        /// </summary>
        public double TotalMeasuredTimeInSeconds => _activatedMeasure?.TotalElapsedSeconds ?? 0;

        private static string GetNameFromDelegate(Delegate @delegate)
        {
            if (@delegate.Target != null)
            {
                // Delegates with a target are labelled Type.Method; static delegates have no
                // target and use the method name alone.
                return @delegate.Target.GetType().Name + "." + @delegate.Method.Name;
            }

            return @delegate.Method.Name;
        }

        public bool StopCurrent()
        {
            var currentMeasures = _currentThreadMeasures.Value;

            if (currentMeasures.Count == 0)
            {
                return false;
            }

            // When nothing else is open, the top is the thread's root measure, which is then
            // stopped and popped.
            currentMeasures.Last().Stop();
            return true;
        }

        public IPerformanceMeasure MeasureInternal(string name, PerformanceEventLevel performanceEventLevel, PerformanceEventKind kind)
        {
            if (_state == State.Stopped)
            {
                // The dummy is shared, so callers can still dispose the result without checks.
                return DummyPerformanceMeasure.Instance;
            }

            var currentThreadMeasures = _currentThreadMeasures.Value;

            // Returns the top of the stack, creating the thread root first if the stack is empty.
            var parentMeasure = EnsureHasParentMeasure(currentThreadMeasures);

            var performanceMeasure = new PerformanceMeasure(parentMeasure, name, this, performanceEventLevel, kind);

            // Before Start, the measure is timed and pushed but not attached to its parent and not
            // used to raise levels, so the trees reached from GetRootMeasures do not contain it.
            if (_state == State.Created)
            {
                currentThreadMeasures.Add(performanceMeasure);
                performanceMeasure.Start();
                return performanceMeasure;
            }

            parentMeasure.AddInnerMeasure(performanceMeasure);

            // Ancestor levels are raised only when the new level compares greater than the
            // parent's combined level.
            if (parentMeasure.LevelWithChildren < performanceEventLevel)
            {
                UpgradeParentsLevel(_currentThreadMeasures.Value, performanceEventLevel);
            }

            // Pushed after the level update, so the walk starts at the parent and the new measure
            // keeps its own level.
            currentThreadMeasures.Add(performanceMeasure);
            performanceMeasure.Start();
            return performanceMeasure;
        }

        private IPerformanceMeasure EnsureHasParentMeasure(List<IPerformanceMeasure> currentThreadMeasures)
        {
            if (currentThreadMeasures.Count != 0)
            {
                return currentThreadMeasures[currentThreadMeasures.Count - 1];
            }

            var threadId = Thread.CurrentThread.ManagedThreadId;
            var threadName = Thread.CurrentThread.Name;
            // Produces names such as "Thread: 7 (Worker)", or "Thread: 7 ()" for an unnamed
            // thread. The root is not started, so IsActive stays false and its times stay zero.
            var rootMeasure = new RootPerformanceMeasure(null, $"Thread: {threadId} ({threadName})", this, threadName, threadId);

            lock (_rootMeasuresLock)
            {
                _rootMeasures.Add(rootMeasure);
            }

            currentThreadMeasures.Add(rootMeasure);
            return rootMeasure;
        }

        private static void UpgradeParentsLevel(IReadOnlyList<IPerformanceMeasure> performanceMeasures, PerformanceEventLevel performanceEventLevel)
        {
            // Walks down from the top of the stack, raising each combined level, and stops at the
            // first one already at or above the new level. Example: stack [root, A, B] with
            // combined levels L1, L1, L0 and a new child at L2, greater than both, raises B, A and
            // root to L2; if A were already at L2, only B would change.
            for (var i = performanceMeasures.Count - 1; i >= 0; i--)
            {
                var performanceMeasure = performanceMeasures[i];
                if (performanceMeasure.LevelWithChildren >= performanceEventLevel)
                {
                    break;
                }

                performanceMeasure.LevelWithChildren = performanceEventLevel;
            }
        }

        private enum State
        {
            Created,
            Active,
            Stopped
        }
    }
}
