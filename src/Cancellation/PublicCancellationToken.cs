/*
 * Exposes one shared, never-canceled public token for callers that need no cancellation.
 */
namespace Core.Framework.Extension.Cancellation
{
	public static class PublicCancellationToken
	{
		public static readonly IPublicCancellationToken None = new NoneCancellationToken();
	}
}
