/*
 * Static holder for the process-wide startup measurer. The first non-null measurer passed to
 * InitializeIfNeeded is kept, and later ones are ignored.
 */
using System;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public class StartupPerformanceService
    {
        private static IPerformanceMeasurer _instance;

        private StartupPerformanceService()
        {
        }

        public static IPerformanceMeasurer Instance
        {
            get
            {
                // Reading before initialization throws InvalidOperationException instead of
                // returning null.
                if (_instance == null)
                {
                    throw new InvalidOperationException("StartupPerformanceService is not initialized");
                }

                return _instance;
            }
        }

        public static void InitializeIfNeeded(IPerformanceMeasurer instance)
        {
            // Passing null leaves the holder unset, so a later call can still initialize it.
            if (_instance != null)
            {
                return;
            }

            _instance = instance;
        }
    }
}
