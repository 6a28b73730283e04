/*
 * Categories a measure can be tagged with; Unspecified is the default.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public enum PerformanceEventKind
    {
        Unspecified,
        Root,
        UI,
        Bootstrap,
        DIContainer
    }
}
