/*
 * Exposes two read-only flags that tell callers whether to show test tools and development
 * features.
 */
namespace Core.Framework.Extension.Application.Configuration
{
    public interface IShowDevelopmentFeatures
    {
        bool ShowTestTools { get; }

        bool ShowDevelopmentFeatures { get; }
    }
}
