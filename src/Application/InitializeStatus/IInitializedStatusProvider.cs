/*
 * Exposes a task that stands for initialization, so callers can await it.
 */
using System.Threading.Tasks;

namespace Core.Framework.Extension.Application.InitializeStatus
{
    public interface IInitializedStatusProvider
    {
        Task Initialized { get; }
    }
}
