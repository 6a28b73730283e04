/*
 * Exported under both the read-only and the writable logging contracts, it stores the flag in one
 * auto-property that starts false.
 */
using Core.Container.Attributes;

namespace Core.Framework.Extension.Application.Configuration
{
    [Export(typeof(IVerboseLoggingProvider), typeof(IVerboseLoggingService))]
    public class VerboseLoggingService : IVerboseLoggingProvider, IVerboseLoggingService
    {
        public bool IsFullLogEnabled { get; set; }
    }
}
