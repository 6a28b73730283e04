/*
 * Read-write counterpart of the logging provider, which lets a caller switch full logging on or
 * off.
 */
namespace Core.Framework.Extension.Application.Configuration
{
    public interface IVerboseLoggingService
    {
        bool IsFullLogEnabled { get; set; }
    }
}
