namespace Core.Framework.Extension.Collections
{
	/// <summary>
	/// Registered by the modules; no member is used yet.
	/// </summary>
	public class FixedSizeQueue<T> : IFixedSizeQueue<T>
	{
	}
}
