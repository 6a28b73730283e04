/*
 * Single shared clock for measure timestamps. It reads zero until Start is called and then counts
 * milliseconds; calling Start again while it runs changes nothing.
 */
using System.Diagnostics;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public class TimeFromStartService
    {
        public static readonly TimeFromStartService Instance = new TimeFromStartService();

        private readonly Stopwatch _stopwatch = new Stopwatch();

        private TimeFromStartService()
        {
        }

        public long GetMillisecondsPassedFromStart()
        {
            return _stopwatch.ElapsedMilliseconds;
        }

        public void Start()
        {
            _stopwatch.Start();
        }
    }
}
