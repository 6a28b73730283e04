/*
 * Supplies a text description of the operating system.
 */
namespace Core.Framework.Extension.Application.Instrumentation
{
    public interface IOperationSystemInfoProvider
    {
        string OperationSystemInfo { get; }
    }
}
