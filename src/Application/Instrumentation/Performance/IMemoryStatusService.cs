/*
 * Reports memory figures in megabytes: total memory used, managed memory used and the device's
 * total memory.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public interface IMemoryStatusService
    {
        long GetTotalUsedMemoryInMegabytes();

        long GetManagedUsedMemoryInMegabytes();

        long GetTotalDeviceMemoryInMegabytes();
    }
}
