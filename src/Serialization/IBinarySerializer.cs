/*
 * Interface with no members yet, implemented by BinarySerializer.
 */
namespace Core.Framework.Extension.Serialization
{
	public interface IBinarySerializer
	{
	}
}
