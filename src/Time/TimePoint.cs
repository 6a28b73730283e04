using System;
using System.Diagnostics;

namespace Core.Framework.Extension.Time
{
	/// <summary>
	/// Immutable pairing of a DateTime X with a double Y, shown as both in the debugger.
	/// </summary>
	[DebuggerDisplay("X={X}, Y={Y}")]
	public struct TimePoint
	{
		public TimePoint(DateTime x, double y) : this()
		{
			X = x;
			Y = y;
		}
		public DateTime X { get; }
		public double Y { get; }
	}
}
