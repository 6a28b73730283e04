namespace Core.Framework.Extension.Serialization
{
	/// <summary>
	/// Registered by the modules; no member is used yet.
	/// </summary>
	public class BinarySerializer : IBinarySerializer
	{
	}
}
