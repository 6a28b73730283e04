namespace Core.Framework.Extension.Time
{
	/// <summary>
	/// Registered by the modules; no member is used yet.
	/// </summary>
	public class TimeZoneService : ITimeZoneService
	{
	}
}
