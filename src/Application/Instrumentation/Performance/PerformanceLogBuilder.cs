/*
 * Renders a tree of performance measures as indented text. Build writes a heading and calls
 * AppendMeasure for each top-level measure. AppendMeasure splits a measure's children with
 * FilterChildMeasures and prints the header line. Inside braces it then recurses into the children
 * kept individually and summarizes the collapsed children and the unaccounted time. Thresholds
 * come from the PerformanceReportConfiguration, and the constructor's total is the base for any
 * percentage a measure does not carry itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public class PerformanceLogBuilder
	{
		public PerformanceLogBuilder(PerformanceReportConfiguration configuration, double totalTimeInSeconds)
		{
			_configuration = configuration;
			_totalTimeInSeconds = totalTimeInSeconds;
		}

		private void AppendMeasure(StringBuilder builder, IPerformanceMeasure measure, int level)
		{
			(IReadOnlyList<IPerformanceMeasure> requiredChildren, IReadOnlyList<IPerformanceMeasure> filteredChildren,
				double requiredChildrenTime, double filteredChildrenTime) = FilterChildMeasures(measure.InnerMeasures);

			// A root measure whose individually kept children add up to less than the trace
			// minimum is left out entirely, header included.
			if (measure.Kind == PerformanceEventKind.Root && requiredChildrenTime < _configuration.TraceEventMinDuration)
			{
				return;
			}

			// This is the time spent in the measure itself rather than in any child. For 1.0 s
			// total with 0.6 s kept and 0.1 s collapsed, it is 0.3 s.
			var otherTimeInSeconds = measure.TotalElapsedSeconds - requiredChildrenTime - filteredChildrenTime;

			var hasRequiredChildren = requiredChildren.Count > 0;
			var appendFilteredChildren = filteredChildrenTime > _configuration.TraceEventMinDuration;
			// Own time is shown only for measures that have children, are above Trace level and
			// exceed the trace minimum.
			var appendOtherTime = measure.InnerMeasures.Count > 0 &&
			                      measure.LevelWithChildren != PerformanceEventLevel.Trace &&
			                      otherTimeInSeconds > _configuration.TraceEventMinDuration;

			AppendIndentedLine(builder, level, FormatHeader(measure));

			// A measure with nothing worth listing stays a single header line with no braces.
			if (!hasRequiredChildren && !appendFilteredChildren && !appendOtherTime)
			{
				return;
			}

			AppendIndentedLine(builder, level, "{");
			// Children are listed most severe level first, and longest first within a level.
			foreach (var innerMeasure in requiredChildren.OrderByDescending(performanceMeasure => performanceMeasure.LevelWithChildren)
				         .ThenByDescending(performanceMeasure => performanceMeasure.TotalElapsedSeconds))
			{
				AppendMeasure(builder, innerMeasure, level + 1);
			}

			if (appendFilteredChildren)
			{
				AppendIndentedLine(builder, level + 1, "... other child measures(count: " + filteredChildren.Count + ") - "
						+ FormatElapsedSecondsWithoutBoxing(filteredChildrenTime));
			}

			if (appendOtherTime)
			{
				AppendIndentedLine(builder, level + 1, "... other time - " + FormatElapsedSecondsWithoutBoxing(otherTimeInSeconds));
			}

			AppendIndentedLine(builder, level, "}");
		}

		private void AppendIndentedLine(StringBuilder builder, int level, string value)
		{
			builder.Append(_indentCache.GetIndent(level));
			builder.AppendLine(value);
		}

		private string FormatHeader(IPerformanceMeasure measure)
		{
			// Produces for example Info(UI):0.500(25%) - Name [start - finish]. The Unspecified
			// kind gives empty parentheses.
			return FormatLevelWithoutBoxing(measure.LevelWithChildren) + "(" + FormatKindWithoutBoxing(measure.Kind) + "):"
			       + FormatElapsedSecondsWithoutBoxing(measure.TotalElapsedSeconds, measure.TotalTimePercentage) + " - " + measure.Name
			       + " [" + FormatMillisecondsWithoutBoxing(measure.StartTime) + " - "
			       + FormatMillisecondsWithoutBoxing(measure.FinishTime) + "]";
		}

		private string FormatPercentageTime(double percents)
		{
			// Percentages below 0.01 are dropped; others print with up to two decimals, so 25.0
			// becomes (25%).
			return percents >= 0.01
				? $"({percents:0.##}%)"
				: string.Empty;
		}

		private (IReadOnlyList<IPerformanceMeasure> requiredChildren, IReadOnlyList<IPerformanceMeasure> filteredChildren, double requiredChildrenTime, double filteredChildrenTime)
			FilterChildMeasures(IEnumerable<IPerformanceMeasure> innerMeasures)
		{
			var requiredChildren = new List<IPerformanceMeasure>();
			var filteredChildren = new List<IPerformanceMeasure>();

			var requiredChildrenTime = 0.0;
			var filteredChildrenTime = 0.0;

			// Children are visited shortest first, so small ones are collapsed first. Once the
			// collapsed total reaches MaxCollapsedTime, every later, longer child is kept
			// individually.
			foreach (var measure in innerMeasures.OrderBy(measure => measure.TotalElapsedSeconds))
			{
				var isRequired = measure.LevelWithChildren == PerformanceEventLevel.Critical
				                 || filteredChildrenTime >= _configuration.MaxCollapsedTime;

				// Each level has its own minimum. For example, with TraceEventMinDuration 0.05,
				// Trace children of 0.02, 0.03 and 0.06 s give two collapsed children (0.05 s) and
				// one kept child. Critical children are always kept, and an unlisted level throws.
				var isGreaterThanMinTime = measure.LevelWithChildren switch
				{
					PerformanceEventLevel.Trace => measure.TotalElapsedSeconds >= _configuration.TraceEventMinDuration,
					PerformanceEventLevel.Info => measure.TotalElapsedSeconds >= _configuration.InfoEventMinDuration,
					PerformanceEventLevel.Important => measure.TotalElapsedSeconds >= _configuration.ImportantEventMinDuration,
					PerformanceEventLevel.Critical => true,
					_ => throw new ArgumentOutOfRangeException()
				};

				if (isRequired || isGreaterThanMinTime)
				{
					requiredChildren.Add(measure);
					requiredChildrenTime += measure.TotalElapsedSeconds;
				}
				else
				{
					filteredChildren.Add(measure);
					filteredChildrenTime += measure.TotalElapsedSeconds;
				}
			}

			return (requiredChildren, filteredChildren, requiredChildrenTime, filteredChildrenTime);
		}

		private static string FormatMillisecondsWithoutBoxing(long time)
		{
			return time.ToString();
		}

		private static string FormatKindWithoutBoxing(PerformanceEventKind performanceEventKind)
		{
			return performanceEventKind switch
			{
				PerformanceEventKind.Unspecified => string.Empty,
				PerformanceEventKind.Root => "Root",
				PerformanceEventKind.UI => "UI",
				PerformanceEventKind.Bootstrap => "Bootstrap",
				PerformanceEventKind.DIContainer => "DIContainer",
				_ => throw new ArgumentOutOfRangeException(nameof(performanceEventKind), performanceEventKind, null)
			};
		}

		private static string FormatLevelWithoutBoxing(PerformanceEventLevel level)
		{
			return level switch
			{
				PerformanceEventLevel.Trace => "Trace",
				PerformanceEventLevel.Info => "Info",
				PerformanceEventLevel.Important => "Important",
				PerformanceEventLevel.Critical => "Critical",
				_ => throw new ArgumentOutOfRangeException(nameof(level), level, null)
			};
		}

		private string FormatElapsedSecondsWithoutBoxing(double totalElapsedSeconds, double? measureTotalTimePercentage = null)
		{
			double? percentage = null;

			// A percentage carried by the measure wins. Otherwise it is computed against the
			// constructor total, and when that total is zero or less no percentage is shown. For
			// 0.5 s of a 2 s total the text is 0.500(25%).
			if (measureTotalTimePercentage != null)
			{
				percentage = measureTotalTimePercentage.Value;
			}
			else if (_totalTimeInSeconds > 0)
			{
				percentage = totalElapsedSeconds / _totalTimeInSeconds * 100;
			}

			var secondsText = totalElapsedSeconds.ToString("#0.000");

			return percentage != null
				? secondsText + FormatPercentageTime(percentage.Value)
				: secondsText;
		}

		public string Build(IEnumerable<IPerformanceMeasure> measures)
		{
			var builder = new StringBuilder();

			// AppendLine also ends the line, so the heading is followed by a blank line.
			builder.AppendLine("Duration in seconds:" + Environment.NewLine);

			foreach (var measure in measures)
			{
				AppendMeasure(builder, measure, 0);
			}

			return builder.ToString();
		}

		private readonly PerformanceReportConfiguration _configuration;
		private readonly double _totalTimeInSeconds;
		private readonly IndentCache _indentCache = new IndentCache();
	}
}
