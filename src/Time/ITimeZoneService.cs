/*
 * Interface with no members yet, implemented by TimeZoneService.
 */
namespace Core.Framework.Extension.Time
{
	public interface ITimeZoneService
	{
	}
}
