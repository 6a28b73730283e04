/*
 * Marker interface with no members, implemented by FixedSizeQueue.
 */
namespace Core.Framework.Extension.Collections
{
	public interface IFixedSizeQueue<T>
	{
	}
}
