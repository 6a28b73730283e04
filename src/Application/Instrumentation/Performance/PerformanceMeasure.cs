/*
 * Concrete timing node. Start creates and starts a stopwatch and stamps StartTime from the shared
 * TimeFromStartService. Stop records elapsed seconds and FinishTime once, then asks the owning
 * measurer to drop the node from the calling thread's stack. Disposing through DisposableAccessor
 * calls Stop, which is how using blocks end a measure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public class PerformanceMeasure : IPerformanceMeasure, IDisposable
    {
        private readonly IPerformanceMeasurer _measurer;

        private Stopwatch _stopwatch;
        
        public PerformanceMeasure(IPerformanceMeasure parent, string name, IPerformanceMeasurer measurer, PerformanceEventLevel level, PerformanceEventKind kind)
        {
            _measurer = measurer;
            Name = name;

            OwnLevel = level;
            // The combined level starts equal to the node's own level; the measurer raises it when
            // a child with a greater level appears below.
            LevelWithChildren = level;

            Kind = kind;
            Parent = parent;

            InnerMeasures = new List<PerformanceMeasure>();
        }

        /// <summary>
        /// Walks up the parents until it finds a root measure; a root itself has a null parent and
        /// reports null.
        /// </summary>
        public IRootPerformanceMeasure RootMeasure => Parent as IRootPerformanceMeasure ?? Parent?.RootMeasure;
        
        public IPerformanceMeasure Parent { get; }

        public string Name { get; }

        public PerformanceEventLevel OwnLevel { get; }

        public PerformanceEventLevel LevelWithChildren { get;  set; }
        
        public PerformanceEventKind Kind { get; }

        public List<PerformanceMeasure> InnerMeasures { get; }

        public double TotalElapsedSeconds { get; private set; }

        public double? TotalTimePercentage { get; set; }

        public long StartTime { get; private set; }

        public long FinishTime { get; private set; }

        public void AddInnerMeasure(PerformanceMeasure measure)
        {
            // Locks the list itself so that concurrent adds do not corrupt it; readers need the
            // same lock to see a consistent list.
            lock (InnerMeasures)
            {
                InnerMeasures.Add(measure);
            }
        }

        public void Stop()
        {
            // Only the first Stop after Start records times. Later calls skip this block, and a
            // Stop before Start leaves elapsed time and finish time at zero.
            if (_stopwatch != null)
            {
                _stopwatch.Stop();
                TotalElapsedSeconds = _stopwatch.Elapsed.TotalSeconds;
                _stopwatch = null;

                FinishTime = TimeFromStartService.Instance.GetMillisecondsPassedFromStart();
            }

            // Runs on every call. Removal acts on the calling thread's stack, so a Stop made on
            // another thread leaves the entry on the original thread's stack.
            _measurer.RemoveCurrentMeasure(this);
        }

        /// <summary>
        /// True only between Start and the first Stop.
        /// </summary>
        public bool IsActive => _stopwatch != null;

        public IDisposable DisposableAccessor => this;

        public void Start()
        {
            _stopwatch = new Stopwatch();
            _stopwatch.Start();

            StartTime = TimeFromStartService.Instance.GetMillisecondsPassedFromStart();
        }

        void IDisposable.Dispose()
        {
            Stop();
        }
    }
}
