namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    /// <summary>
    /// Root of one thread's measure tree.
    /// </summary>
    public interface IRootPerformanceMeasure : IPerformanceMeasure
    {
        string ThreadName { get; }

        int ThreadId { get; }
    }
}
