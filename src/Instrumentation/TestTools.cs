namespace Core.Framework.Extension.Instrumentation
{
	/// <summary>
	/// Turns on developer checks and time logs; off by default.
	/// </summary>
	public static class TestTools
	{
		public static bool AreEnabled { get; set; }
	}
}
