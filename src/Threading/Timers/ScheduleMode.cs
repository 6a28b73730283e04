namespace Core.Framework.Extension.Threading.Timers
{
	public enum ScheduleMode
	{
		/// <summary>
		/// Ticks keep their period whatever the handler takes.
		/// </summary>
		FixedPeriodWhateverHandlerTakes,

		/// <summary>
		/// The timer waits for the handler, so ticks are at least Interval apart.
		/// </summary>
		WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks
	}
}
