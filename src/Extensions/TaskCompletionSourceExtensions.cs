using System.Threading.Tasks;

namespace Core.Framework.Extension.Extensions
{
    public static class TaskCompletionSourceExtensions
    {
        /// <summary>
        /// Completes with the default result; false when the task has already ended.
        /// </summary>
        public static bool TryComplete<T>(this TaskCompletionSource<T> taskCompletionSource)
        {
            return taskCompletionSource.TrySetResult(default);
        }
    }
}
