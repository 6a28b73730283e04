/*
 * Decides whether developer errors become exceptions. ThrowIfTestToolsEnabled throws
 * TestToolsInternalException, with the given exception as its inner exception, only while the
 * local switch is on and TestTools.AreEnabled is true; otherwise it returns silently. Nothing in
 * this class turns the switch back on after Disable.
 */
using System;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public static class LoggerFailHelper
	{
		private static bool _isEnabled = true;
		
		private static bool IsEnabled => _isEnabled && Core.Framework.Extension.Instrumentation.TestTools.AreEnabled;
		
		public static void Disable()
		{
			_isEnabled = false;
		}

		public static void ThrowIfTestToolsEnabled(Exception exception, string shortErrorDescriptionWithoutDynamicInfo)
		{
			if (!IsEnabled)
			{
				return;
			}

			throw new TestToolsInternalException(shortErrorDescriptionWithoutDynamicInfo, exception);
		}
	}
}
