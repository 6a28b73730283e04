using System.Runtime.CompilerServices;
using System.Threading;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Threading.Asserts
{
	/// <summary>
	/// Like DateTimeAssert, a wrong thread is reported through DevError, so it throws only while
	/// test tools are on. The program's start marks its main thread with MarkMainThread.
	/// </summary>
	public static class ThreadAssert
	{
		private static int _mainThreadId;

		public static void MarkMainThread()
		{
			_mainThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		public static void IsMain([CallerMemberName] string memberName = null)
		{
			AlwaysThreadIs(_mainThreadId, memberName);
		}

		public static void AlwaysThreadIs(int threadId, [CallerMemberName] string memberName = null)
		{
			if (Thread.CurrentThread.ManagedThreadId != threadId)
			{
				_logger.DevError($"Thread assert in {memberName}. Is not thread {threadId}.");
			}
		}

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("ThreadAssert");
	}
}
