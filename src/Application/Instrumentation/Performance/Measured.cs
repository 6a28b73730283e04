/*
 * Runs an action through TimeLog.Measure. CallerMemberName fills in the calling member's name when
 * none is given, and DebuggerStepThrough lets the debugger step over this wrapper.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public static class Measured
	{
		[DebuggerStepThrough]
		public static void Invoke(Action action,
			object? owner = null, [CallerMemberName] string? name = null)
		{
			TimeLog.Measure(action, owner, name);
		}
	}
}
