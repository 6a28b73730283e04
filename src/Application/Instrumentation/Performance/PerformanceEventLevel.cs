namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    /// <summary>
    /// Ordered from least to most important; the measurer and the report compare levels.
    /// </summary>
    public enum PerformanceEventLevel
    {
        Trace,
        Info,
        Important,
        Critical
    }
}
