using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Core.Container;
using Core.Framework.Extension.Application.Configuration;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Cancellation;
using Core.Framework.Extension.Threading;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	/// <summary>
	/// Tests that set the library's static state (LoggerFactory's strategy, TestTools, Resolver,
	/// StartupPerformanceService, WeakDelegateFactory, MemoryLeakHelper, Console.Out) run here, alone.
	/// </summary>
	[CollectionDefinition(Name, DisableParallelization = true)]
	public class StaticStateCollection
	{
		public const string Name = "Static state";
	}

	/// <summary>
	/// What a program hands in as its main-thread or UI-thread dispatcher: runs the queued actions,
	/// in order, on one thread of its own.
	/// </summary>
	public sealed class TestDispatcher : IMainThreadDispatcher, IUIThreadDispatcher, IDisposable
	{
		private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

		public TestDispatcher()
		{
			var thread = new Thread(() =>
			{
				foreach (var action in _queue.GetConsumingEnumerable())
				{
					action();
				}
			}) { IsBackground = true };
			thread.Start();
			ThreadId = thread.ManagedThreadId;
		}

		public int ThreadId { get; }

		public ConcurrentQueue<DispatcherPriority> Priorities { get; } = new ConcurrentQueue<DispatcherPriority>();

		public void ExecuteAsync(Action action, DispatcherPriority priority, CancellationToken cancellationToken)
		{
			Enqueue(action, priority, () => cancellationToken.IsCancellationRequested);
		}

		public void ExecuteAsync(Action action, DispatcherPriority priority, IPublicCancellationToken cancellationToken)
		{
			Enqueue(action, priority, () => cancellationToken.IsCanceled);
		}

		/// <summary>
		/// Runs the action on the dispatcher's thread and waits for it.
		/// </summary>
		public void Invoke(Action action)
		{
			using var done = new ManualResetEventSlim();
			_queue.Add(() =>
			{
				action();
				done.Set();
			});
			Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
		}

		private void Enqueue(Action action, DispatcherPriority priority, Func<bool> isCanceled)
		{
			Priorities.Enqueue(priority);
			_queue.Add(() =>
			{
				if (!isCanceled())
				{
					action();
				}
			});
		}

		public void Dispose()
		{
			_queue.CompleteAdding();
		}
	}

	public class DevelopmentFeatures : IShowDevelopmentFeatures
	{
		public bool ShowTestTools { get; set; }

		public bool ShowDevelopmentFeatures { get; set; }
	}

	public static class TestContainer
	{
		/// <summary>
		/// A container from the library's three modules and what a program hands in.
		/// </summary>
		public static IContainer Build(TestDispatcher mainThread, TestDispatcher uiThread = null, bool showTestTools = false,
			Action<ContainerBuilder> register = null)
		{
			var builder = new ContainerBuilder();
			new AssemblyModuleForRootContainer().RegisterServices(builder);
			new AssemblyModule().RegisterServices(builder);
			new GeneratedAssemblyModule().RegisterServices(builder);
			builder.RegisterInstance<IMainThreadDispatcher>(mainThread);
			builder.RegisterInstance<IUIThreadDispatcher>(uiThread ?? mainThread);
			builder.RegisterInstance<IShowDevelopmentFeatures>(new DevelopmentFeatures { ShowTestTools = showTestTools });
			register?.Invoke(builder);
			return builder.Build();
		}
	}

	public static class ConsoleCapture
	{
		/// <summary>
		/// What the action writes to the console, where the library's console loggers write.
		/// </summary>
		public static string Run(Action action)
		{
			var original = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(original);
			}

			return writer.ToString();
		}
	}

	/// <summary>
	/// A console logger whose lines are kept instead of written.
	/// </summary>
	public class RecordingLogger : ConsoleLogger
	{
		public RecordingLogger(string name, List<string> lines) : base(name)
		{
			Lines = lines;
		}

		public List<string> Lines { get; }

		protected override void WriteLine(string severity, string message)
		{
			lock (Lines)
			{
				Lines.Add(GetOutputMessage(severity, message));
			}
		}
	}

	public class RecordingLoggerCreationStrategy : ILoggerCreationStrategy
	{
		public List<string> Lines { get; } = new List<string>();

		public ILogger GetLoggerWithName(string name)
		{
			return new RecordingLogger(name, Lines);
		}
	}
}
