/*
 * Tests the performance measurer's tree of measures, with one root per thread and nested children,
 * along with its dummy counterpart, the start-time service, the startup and container performance
 * services, and the text report formatter. The helpers flatten the tree recursively so a measure
 * can be found by name at any depth. The static services are process-wide, so the class shares the
 * static-state collection and the startup test folds container timing into one method. Measures
 * nest under open "Application activated" and "Window is shown" measures after Start, which
 * StopActivated and StopWindowShown close, and collection ends with StopToCollectMeasuring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Core.Framework.Extension.Application.Instrumentation.Performance;
using Core.Framework.Extension.Compression;
using Core.Framework.Extension.Threading.Timers;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	[Collection(StaticStateCollection.Name)]
	public class PerformanceTests
	{
		/// <summary>
		/// Depth-first flattening: each measure is followed by all its descendants. Single in Find
		/// throws if a name is missing or appears twice.
		/// </summary>
		private static IEnumerable<IPerformanceMeasure> All(IEnumerable<IPerformanceMeasure> measures)
		{
			return measures.SelectMany(measure => new[] { measure }.Concat(All(measure.InnerMeasures)));
		}

		private static IPerformanceMeasure Find(IPerformanceMeasurer measurer, string name)
		{
			return All(measurer.GetRootMeasures()).Single(measure => measure.Name == name);
		}

		[Fact]
		public void PerformanceMeasurerBuildsATreePerThread()
		{
			var measurer = new PerformanceMeasurer();
			// Before Start a Measure call still creates the thread's root but adds no child
			// beneath it.
			using (measurer.Measure("Before start"))
			{
			}

			var threadRoot = (IRootPerformanceMeasure)Assert.Single(measurer.GetRootMeasures());
			Assert.Equal(Environment.CurrentManagedThreadId, threadRoot.ThreadId);
			Assert.Empty(threadRoot.InnerMeasures);

			measurer.Start();
			var result = measurer.Measure(() =>
			{
				// The inner measure is Critical while the outer is only Trace. OwnLevel keeps a
				// measure's own level, and LevelWithChildren takes the highest level below it, so
				// Critical reaches the window-shown measure and the thread root.
				measurer.Measure(value => Assert.Equal(5, value), 5, "Inner", PerformanceEventLevel.Critical, PerformanceEventKind.UI);
				return 7;
			}, "Outer", PerformanceEventLevel.Trace);
			Assert.Equal(7, result);

			var outer = Find(measurer, "Outer");
			var inner = Assert.Single(outer.InnerMeasures);
			// A finished measure reports IsActive false, and every measure points at its thread's
			// root.
			Assert.Equal(("Inner", PerformanceEventKind.UI, false), (inner.Name, inner.Kind, inner.IsActive));
			Assert.Same(threadRoot, inner.RootMeasure);
			Assert.Equal((PerformanceEventLevel.Trace, PerformanceEventLevel.Critical), (outer.OwnLevel, outer.LevelWithChildren));
			Assert.Equal(PerformanceEventLevel.Critical, Find(measurer, "Window is shown").LevelWithChildren);
			Assert.Equal(PerformanceEventLevel.Critical, threadRoot.LevelWithChildren);

			// A measure on another thread gets its own root, which appears second in
			// GetRootMeasures; the spin waits up to ten seconds for it.
			new Thread(() => measurer.Measure(() => { }, "Other thread")).Start();
			SpinWait.SpinUntil(() => measurer.GetRootMeasures().Count == 2, TimeSpan.FromSeconds(10));
			Assert.Equal("Other thread", Assert.Single(measurer.GetRootMeasures()[1].InnerMeasures).Name);

			var open = measurer.Measure("Open");
			// StopCurrentWithName returns false for a name that is not open. Stopping "Window is
			// shown" closes it while "Open" stays active until StopCurrent closes it.
			Assert.False(measurer.StopCurrentWithName("Missing"));
			Assert.True(measurer.StopCurrentWithName("Window is shown"));
			Assert.False(Find(measurer, "Window is shown").IsActive);
			Assert.True(((IPerformanceMeasure)open).IsActive);
			Assert.True(measurer.StopCurrent());
			Assert.False(((IPerformanceMeasure)open).IsActive);
			measurer.StopActivated();
			Assert.True(measurer.TotalMeasuredTimeInSeconds > 0);

			// After StopToCollectMeasuring, Measure returns the shared dummy measure.
			measurer.StopToCollectMeasuring();
			Assert.Same(DummyPerformanceMeasure.Instance, measurer.Measure("After stop"));
		}

		[Fact]
		public void DummyPerformanceMeasurerRunsTheDelegatesAndRecordsNothing()
		{
			// The dummy still runs every delegate and returns its result, so runs goes to 1, then
			// 3, then 4.
			var measurer = new DummyPerformanceMeasurer();
			var runs = 0;

			measurer.Start();
			measurer.Measure(() => runs++);
			measurer.Measure(value => runs += value, 2);
			Assert.Equal(4, measurer.Measure(() => ++runs));
			Assert.Same(DummyPerformanceMeasure.Instance, measurer.Measure("Name"));
			Assert.False(measurer.StopCurrentWithName("Name"));
			Assert.Empty(measurer.GetRootMeasures());
		}

		[Fact]
		public void TimeFromStartServiceCountsOnlyOnceStarted()
		{
			// Reports zero before Start; the 15 ms bound leaves room below the 20 ms sleep for
			// timer granularity.
			Assert.Equal(0, TimeFromStartService.Instance.GetMillisecondsPassedFromStart());
			TimeFromStartService.Instance.Start();
			Thread.Sleep(20);
			Assert.True(TimeFromStartService.Instance.GetMillisecondsPassedFromStart() >= 15);
		}

		/// <summary>
		/// StartupPerformanceService can be initialized once per process, so its test and the
		/// container creation timing, which goes through it, are one.
		/// </summary>
		[Fact]
		public void StartupPerformanceServiceKeepsItsFirstMeasurerAndTimesContainerCreation()
		{
			// Instance throws until InitializeIfNeeded has run, and a second InitializeIfNeeded
			// keeps the first measurer.
			Assert.Throws<InvalidOperationException>(() => StartupPerformanceService.Instance);
			var measurer = new PerformanceMeasurer();
			StartupPerformanceService.InitializeIfNeeded(measurer);
			StartupPerformanceService.InitializeIfNeeded(new DummyPerformanceMeasurer());
			Assert.Same(measurer, StartupPerformanceService.Instance);
			measurer.Start();

			using var dispatcher = new TestDispatcher();
			// For a container built without test tools, AttachIfNeeded records nothing, so no
			// DIContainer measure appears.
			var hidden = TestContainer.Build(dispatcher);
			ContainerPerformanceService.AttachIfNeeded(hidden);
			hidden.Resolve<IGZipCompressionService>();
			Assert.DoesNotContain(All(measurer.GetRootMeasures()), measure => measure.Kind == PerformanceEventKind.DIContainer);

			// With test tools shown, each component creation becomes a Trace DIContainer measure
			// named "Creating: " plus the type name. Dependencies created during it nest below,
			// and the second resolve adds no second measure, which Single in Find confirms.
			var container = TestContainer.Build(dispatcher, showTestTools: true);
			ContainerPerformanceService.AttachIfNeeded(container);
			container.Resolve<IUIThreadTimerFactory>();
			container.Resolve<IUIThreadTimerFactory>();

			var created = Find(measurer, "Creating: UIThreadTimerFactory");
			Assert.Equal((PerformanceEventLevel.Trace, PerformanceEventKind.DIContainer, false), (created.OwnLevel, created.Kind, created.IsActive));
			Assert.Equal(new[] { "Creating: SystemTimersFactory", "Creating: TimerSessionFactory" }, created.InnerMeasures.Select(measure => measure.Name).OrderBy(name => name));

			// Detaching stops recording, so the later compression resolve adds no measure.
			ContainerPerformanceService.DetachMeasurementFromContainerActivations(container);
			container.Resolve<IGZipCompressionService>();
			Assert.DoesNotContain(All(measurer.GetRootMeasures()), measure => measure.Name == "Creating: GZipCompressionService");
			measurer.StopToCollectMeasuring();
		}

		[Fact]
		public void ReportShowsLevelsKindsPercentagesFilteredChildrenAndOtherTime()
		{
			var measurer = new PerformanceMeasurer();
			measurer.Start();
			using (measurer.Measure("Load", PerformanceEventLevel.Info, PerformanceEventKind.UI))
			{
				using (measurer.Measure("Parse", PerformanceEventLevel.Critical, PerformanceEventKind.Bootstrap))
				{
					Thread.Sleep(3);
				}
				using (measurer.Measure("Tiny"))
				{
					Thread.Sleep(3);
				}
				Thread.Sleep(10);
			}
			measurer.StopWindowShown();
			measurer.StopActivated();
			var service = new PerformanceMeasuresFormattingService();
			var load = Find(measurer, "Load");

			// "Tiny" has the same sleep as "Parse" but the default level and is folded into an
			// "other child measures" line, while time not covered by any child is shown as "other
			// time". Raising the first configuration value from 0.001 to 10 leaves only the
			// header.
			var report = service.BuildFullReportThreadSafe(new PerformanceReportConfiguration(0.001, 10, 10, 10), 0, measurer.GetRootMeasures());
			var lines = report.Split(Environment.NewLine);
			Assert.Equal(new[] { "Duration in seconds:", "" }, lines[..2]);
			Assert.StartsWith("Critical(Root):0.000 - Thread: ", lines[2]);
			// Load shows Critical because the line uses LevelWithChildren, taken from Parse, not
			// the Info it was started with; each level is indented four more spaces.
			Assert.Matches($@"^ {{12}}Critical\(UI\):\d\.\d{{3}} - Load \[{load.StartTime} - {load.FinishTime}\]$", lines[8]);
			Assert.Matches(@"^ {16}Critical\(Bootstrap\):\d\.\d{3} - Parse \[", lines[10]);
			Assert.Matches(@"^ {16}\.\.\. other child measures\(count: 1\) - \d\.\d{3}$", lines[11]);
			Assert.Matches(@"^ {16}\.\.\. other time - \d\.\d{3}$", lines[12]);
			Assert.Equal(new string(' ', 12) + "}", lines[13]);

			// With a total of 100 passed in, percentages are appended: Load's assigned 12.345
			// prints as 12.35%, while other measures show computed values.
			load.TotalTimePercentage = 12.345;
			report = service.BuildFullReportThreadSafe(new PerformanceReportConfiguration(0.001, 10, 10, 10), 100, measurer.GetRootMeasures());
			Assert.Contains("(12.35%) - Load", report);
			Assert.Matches(@"\d\.\d{3}\(0\.\d+%\) - Application activated", report);

			Assert.Equal("Duration in seconds:" + Environment.NewLine + Environment.NewLine,
				service.BuildFullReportThreadSafe(new PerformanceReportConfiguration(10, 10, 10, 10), 0, measurer.GetRootMeasures()));

			// The backtrace lists the measure, then each ancestor up to the thread root, indenting
			// four more spaces per step behind a ∟ mark.
			var backtrace = service.FormatBacktrace(Find(measurer, "Parse")).Split(Environment.NewLine);
			Assert.Equal(new[] { "Parse", "    ∟Load", "        ∟Window is shown", "            ∟Application activated" }, backtrace[..4]);
			Assert.StartsWith("                ∟Thread: ", backtrace[4]);
		}
	}
}
