/*
 * Top node of one thread's measure tree, always at Info level and Root kind. It also records the
 * thread's managed id and its name, which may be null.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public class RootPerformanceMeasure : PerformanceMeasure, IRootPerformanceMeasure
    {
        public RootPerformanceMeasure(IPerformanceMeasure parent, string name, IPerformanceMeasurer measurer, string threadName, int threadId)
            :base(parent, name, measurer, PerformanceEventLevel.Info, PerformanceEventKind.Root)
        {
            ThreadName = threadName;
            ThreadId = threadId;
        }

        public string ThreadName { get; }

        public int ThreadId { get; }
    }
}
