/*
 * Gives read-only access to whether full logging is switched on.
 */
namespace Core.Framework.Extension.Application.Configuration
{
    public interface IVerboseLoggingProvider
    {
        bool IsFullLogEnabled { get; }
    }
}
