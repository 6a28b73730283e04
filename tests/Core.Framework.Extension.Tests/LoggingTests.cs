/*
 * Checks the logging layer by capturing console output and comparing whole lines of the form
 * DummyLogger|Level|Name|Message. Loggers come from the static LoggerFactory, whose creation
 * strategy is global. For that reason the class runs in the static-state collection, and each test
 * that swaps the strategy or turns on test tools restores it in a finally block. Covers format
 * handling, factory naming and versioning, the relay logger, the error reporter from a test
 * container, developer-error and assert helpers that throw only while test tools are on, and time
 * logs.
 */
using System;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Application.Instrumentation.Performance;
using Core.Framework.Extension.Disposables;
using Core.Framework.Extension.Instrumentation;
using Core.Framework.Extension.Threading.Asserts;
using Core.Framework.Extension.Time;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	[Collection(StaticStateCollection.Name)]
	public class LoggingTests
	{
		/// <summary>
		/// Splits captured output into lines and drops empty entries, including the one after the
		/// trailing newline.
		/// </summary>
		private static string[] Lines(string output)
		{
			return output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void ConsoleLoggersPrintSeverityNameAndMessage()
		{
			var output = ConsoleCapture.Run(() =>
			{
				var logger = LoggerFactory.GetClassLogger("Net");
				logger.Info("up");
				// Trace output is not printed, so "dropped" never appears.
				logger.Trace("dropped");
				logger.Warn("{0} of {1}", 1, 2);
				// A template with an unbalanced brace plus an argument is printed raw instead of
				// throwing a format error.
				logger.Info("bad {", 1);
				logger.Error(new InvalidOperationException("boom"));
			});

			// Logging an exception gives three Error lines: the message twice, then one with empty
			// text. The slice drops only the empty element after the final newline, so any inner
			// empty lines would still count.
			Assert.Equal(new[]
			{
				"DummyLogger|Info|Net|up",
				"DummyLogger|Warn|Net|1 of 2",
				"DummyLogger|Info|Net|bad {",
				"DummyLogger|Error|Net|boom",
				"DummyLogger|Error|Net|boom",
				"DummyLogger|Error|Net|"
			}, output.Split(Environment.NewLine)[..^1]);
		}

		[Fact]
		public void LoggerFactoryNamesLoggersAndInitializeSwapsTheStrategy()
		{
			var factory = LoggerFactory.GetLoggerFactory("Ui");
			var output = ConsoleCapture.Run(() =>
			{
				factory.GetLogger("Grid").Info("a");
				// IncrementVersion changes the #n suffix of loggers created afterwards, so Grid
				// got #0 and LoggingTests gets #1. The root logger carries only the factory name,
				// and the null logger prints nothing.
				factory.IncrementVersion();
				factory.GetLogger<LoggingTests>().Info("b");
				factory.GetRootLogger().Info("c");
				factory.GetNullLogger().Info("dropped");
			});
			Assert.Equal(new[] { "DummyLogger|Info|Ui#0: Grid|a", "DummyLogger|Info|Ui#1: LoggingTests|b", "DummyLogger|Info|Ui|c" }, Lines(output));

			var strategy = new RecordingLoggerCreationStrategy();
			// Initialize replaces the global strategy, so even a logger from the existing factory
			// now writes to the recording strategy instead of the console, still named with #1.
			// The console strategy is put back in finally for other tests.
			LoggerFactory.Initialize(strategy);
			try
			{
				Assert.Empty(ConsoleCapture.Run(() => factory.GetLogger("Grid").Warn("d")));
			}
			finally
			{
				LoggerFactory.Initialize(new ConsoleLoggerCreationStrategy());
			}
			Assert.Equal(new[] { "DummyLogger|Warn|Ui#1: Grid|d" }, strategy.Lines);
		}

		[Fact]
		public void RelayLoggerForwardsToTheLoggerOfItsLastSwitch()
		{
			var relay = new RelayLogger("Relay");
			var first = new RecordingLoggerCreationStrategy();
			var second = new RecordingLoggerCreationStrategy();

			// Before the first SwitchTo the relay has no target logger, so logging throws
			// NullReferenceException.
			Assert.Throws<NullReferenceException>(() => relay.Info("before"));
			relay.SwitchTo(first);
			relay.Info("1");
			// After the second switch only the newer strategy receives output; the exception
			// produces the same three-line pattern as the console loggers.
			relay.SwitchTo(second);
			relay.Error(new Exception("2"));

			Assert.Equal(new[] { "DummyLogger|Info|Relay|1" }, first.Lines);
			Assert.Equal(new[] { "DummyLogger|Error|Relay|2", "DummyLogger|Error|Relay|2", "DummyLogger|Error|Relay|" }, second.Lines);
		}

		[Fact]
		public void ErrorReporterWritesThroughItsLogger()
		{
			using var dispatcher = new TestDispatcher();
			// The reporter logs under the name ErrorReporter and passes Info and Error straight
			// through.
			var reporter = TestContainer.Build(dispatcher).Resolve<IErrorReporter>();

			var output = ConsoleCapture.Run(() =>
			{
				reporter.Info("note");
				reporter.Error("failed");
			});

			Assert.Equal(new[] { "DummyLogger|Info|ErrorReporter|note", "DummyLogger|Error|ErrorReporter|failed" }, Lines(output));
		}

		[Fact]
		public void DevErrorThrowsWhileTestToolsAreOnElseLogsAnError()
		{
			var logger = LoggerFactory.GetClassLogger("Dev");
			const string member = nameof(DevErrorThrowsWhileTestToolsAreOnElseLogsAnError);

			var output = ConsoleCapture.Run(() =>
			{
				// With test tools off, DevError and each failing assert only log an Error naming
				// the calling member, which is this test's method. DateTime.Now fails AssertUtc,
				// UtcNow passes it and fails AssertLocal, and thread -1 never matches.
				logger.DevError("off");
				DateTime.Now.AssertUtc();
				DateTime.UtcNow.AssertUtc();
				DateTime.UtcNow.AssertLocal();
				ThreadAssert.AlwaysThreadIs(-1);
			});
			Assert.Equal(new[]
			{
				"DummyLogger|Error|Dev|off",
				$"DummyLogger|Error|DateTimeAssert|DateTime assert in {member}. Is not UTC.",
				$"DummyLogger|Error|DateTimeAssert|DateTime assert in {member}. Is not Local.",
				$"DummyLogger|Error|ThreadAssert|Thread assert in {member}. Is not thread -1."
			}, Lines(output));

			// With test tools on, the same calls throw TestToolsInternalException carrying the
			// message and the inner exception, and write nothing to the console.
			TestTools.AreEnabled = true;
			try
			{
				output = ConsoleCapture.Run(() =>
				{
					var exception = Assert.Throws<TestToolsInternalException>(() => logger.DevError(new InvalidOperationException("inner"), "on"));
					Assert.Equal("on", exception.Message);
					Assert.IsType<InvalidOperationException>(exception.InnerException);
					Assert.Throws<TestToolsInternalException>(() => DateTime.Now.AssertUtc());
					Assert.Throws<TestToolsInternalException>(() => ThreadAssert.AlwaysThreadIs(-1));
				});
				Assert.Empty(output);

				// Disable cannot be undone: for the rest of the run developer errors are only logged.
				LoggerFailHelper.Disable();
				Assert.Equal(new[] { "DummyLogger|Error|Dev|disabled" }, Lines(ConsoleCapture.Run(() => logger.DevError("disabled"))));
			}
			finally
			{
				// Restored so later tests in the collection see test tools off.
				TestTools.AreEnabled = false;
			}
		}

		[Fact]
		public void TimeLogsLogOwnerNameAndTimeOnlyWhileTestToolsAreOn()
		{
			// With test tools off, TimeLog.Start returns the shared empty disposable and
			// Measured.Invoke logs nothing.
			Assert.Same(EmptyDisposable.Instance, TimeLog.Start(this, "Off"));
			Assert.Empty(ConsoleCapture.Run(() => Measured.Invoke(() => { }, this)));

			TestTools.AreEnabled = true;
			try
			{
				var output = ConsoleCapture.Run(() =>
				{
					using (TimeLog.Start(this, "Load"))
					{
					}
					// The bracketed tag is the owner's type name. Measure without an owner leaves
					// it empty, and Measured.Invoke uses the calling member name as the title.
					TimeLog.Measure(() => { }, name: "Run");
					Measured.Invoke(() => { }, this);
				});

				var lines = Lines(output);
				Assert.Equal(3, lines.Length);
				Assert.Matches(@"^DummyLogger\|Info\|TimeLog\|\[LoggingTests\] Load \d+ms$", lines[0]);
				Assert.Matches(@"^DummyLogger\|Info\|TimeLog\|\[\] Run \d+ms$", lines[1]);
				Assert.Matches($@"^DummyLogger\|Info\|TimeLog\|\[LoggingTests\] {nameof(TimeLogsLogOwnerNameAndTimeOnlyWhileTestToolsAreOn)} \d+ms$", lines[2]);
			}
			finally
			{
				TestTools.AreEnabled = false;
			}
		}
	}
}
