/*
 * Times a block of work and logs the elapsed milliseconds. Measure starts a stopwatch and returns
 * a RelayDisposable built around a callback that stops the stopwatch and writes one info log line.
 */
using System;
using System.Diagnostics;
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Disposables;
using Core.Framework.Extension.Instrumentation;

namespace Core.Framework.Extension.Implementation.Instrumentation
{
   [Export(InstanceKind.InstancePerDependency, typeof(IStopwatchMeasurmentsService))]
   public class StopwatchMeasurementsService : IStopwatchMeasurmentsService
   {
      [NotNull]
      public IDisposable Measure([NotNull] ILogger logger, [NotNull] string title, params object[] parameters)
      {
         var stopwatch = new Stopwatch();
         stopwatch.Start();

         return new RelayDisposable(() =>
         {
            stopwatch.Stop();

            // The stopwatch is already stopped, so formatting the title with the parameters is not
            // counted in the measured time; placeholders in title that have no matching parameter
            // make string.Format throw here.
            var message = string.Format(title, parameters);
            logger.Info("Measured action: '{0}' - {1} ms", message, stopwatch.ElapsedMilliseconds);
         });
      }
   }
}
