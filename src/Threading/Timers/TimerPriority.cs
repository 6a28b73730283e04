/*
 * Normal comes first, so it is the enum's default value.
 */
namespace Core.Framework.Extension.Threading.Timers
{
	public enum TimerPriority
	{
		Normal,
		High,
		Low
	}
}
