/*
 * Runs the library once from the command line. It marks the main thread, starts timing and builds
 * a container from three modules plus this program's dispatcher and flags, and hands that
 * container to Resolver. The text's UTF-8 bytes are compressed on the thread pool under a
 * "Compress" measure. The continuation prints the sizes and the round-tripped text, then starts a
 * 100 ms timer that sets done on its third tick; a failure prints the exception and sets done
 * instead. Until done is set, the main thread serves MainThreadDispatcher's queue; afterwards the
 * measurer is stopped and its report printed.
 */
using System;
using System.Text;
using System.Threading;
using Core.Container;
using Core.Framework.Extension;
using Core.Framework.Extension.Application;
using Core.Framework.Extension.Application.Configuration;
using Core.Framework.Extension.Application.Instrumentation.Performance;
using Core.Framework.Extension.Cancellation;
using Core.Framework.Extension.Compression;
using Core.Framework.Extension.Tasks;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Asserts;
using Core.Framework.Extension.Threading.Timers;
using Core.Framework.Extension.Threading.WorkQueue;

// Compresses the first argument on the thread pool, prints it back on the main thread, runs a
// timer for three ticks and prints the startup performance report.
if (args.Length == 0 || args[0].Length == 0)
{
	Console.WriteLine("Expects a non-empty text as the first argument.");
	return 1;
}

// Has to come first: ThreadAssert.IsMain compares later calls with the thread id stored here.
ThreadAssert.MarkMainThread();
TimeFromStartService.Instance.Start();
StartupPerformanceService.InitializeIfNeeded(new PerformanceMeasurer());
var measurer = StartupPerformanceService.Instance;
measurer.Start();

var dispatcher = new MainThreadDispatcher();
var builder = new ContainerBuilder();
new AssemblyModuleForRootContainer().RegisterServices(builder);
new AssemblyModule().RegisterServices(builder);
new GeneratedAssemblyModule().RegisterServices(builder);
// One instance serves both interfaces, so main-thread and UI-thread work share one queue and one
// thread.
builder.RegisterInstance<IMainThreadDispatcher>(dispatcher);
builder.RegisterInstance<IUIThreadDispatcher>(dispatcher);
builder.RegisterInstance<IShowDevelopmentFeatures>(new DevelopmentFeatures());
var container = builder.Build();
ContainerPerformanceService.AttachIfNeeded(container);
Resolver.Instance.Initialize(container);

// RunUntil checks done before each wait, so setting it inside a queued action ends the loop right
// after that action.
var done = false;
var text = args[0];
var compression = Resolver.Instance.Resolve<IGZipCompressionService>();
var executor = Resolver.Instance.Resolve<IBackgroundTaskExecutor>();
executor.ScheduleTaskWithContinuation(
	() => measurer.Measure(() => compression.Compress(Encoding.UTF8.GetBytes(text)), "Compress"),
	compressed =>
	{
		Console.WriteLine($"Text: {Encoding.UTF8.GetByteCount(text)} bytes, compressed: {compressed.Length} bytes");
		Console.WriteLine("Decompressed: " + Encoding.UTF8.GetString(compression.Decompress(compressed)));

		var ticks = 0;
		// Declared before it is assigned so the tick lambda can capture timer and stop it.
		IUIThreadTimer timer = null;
		timer = Resolver.Instance.Resolve<IUIThreadTimerFactory>().CreateUIThreadTimer(() =>
		{
			Console.WriteLine("Tick " + ++ticks);
			// ticks is raised before printing, so the lines read Tick 1 to Tick 3, and the third
			// stops the timer.
			if (ticks == 3)
			{
				timer.Stop();
				done = true;
			}
		}, TimeSpan.FromMilliseconds(100), started: true);
	},
	exception =>
	{
		Console.WriteLine(exception);
		done = true;
	});

dispatcher.RunUntil(() => done);

measurer.StopWindowShown();
measurer.StopActivated();
measurer.StopToCollectMeasuring();
Console.WriteLine(Resolver.Instance.Resolve<IPerformanceMeasuresFormattingService>().BuildFullReportThreadSafe(
	PerformanceReportConfiguration.Default, measurer.TotalMeasuredTimeInSeconds, measurer.GetRootMeasures()));
return 0;

/// <summary>
/// The program's own main-thread dispatcher: queues actions over WorkQueueManager and runs them on
/// the thread that calls RunUntil. Priority is not used.
/// </summary>
class MainThreadDispatcher : IMainThreadDispatcher, IUIThreadDispatcher
{
	private readonly WorkQueueManager _workQueue = new WorkQueueManager();
	/// <summary>
	/// Starts at 0 and gets one Release per queued action, so RunUntil sleeps while nothing is
	/// queued.
	/// </summary>
	private readonly SemaphoreSlim _pending = new SemaphoreSlim(0);

	public void ExecuteAsync(Action action, DispatcherPriority priority, CancellationToken cancellationToken)
	{
		Enqueue(action, () => cancellationToken.IsCancellationRequested);
	}

	public void ExecuteAsync(Action action, DispatcherPriority priority, IPublicCancellationToken cancellationToken)
	{
		Enqueue(action, () => cancellationToken.IsCanceled);
	}

	public void RunUntil(Func<bool> isDone)
	{
		while (!isDone())
		{
			_pending.Wait();
			_workQueue.ExecuteNext();
		}
	}

	private void Enqueue(Action action, Func<bool> isCanceled)
	{
		_workQueue.Enqueue(() =>
		{
			// Cancellation is checked when the action runs, not when it is queued, so a cancel
			// that comes later still skips it.
			if (!isCanceled())
			{
				action();
			}
		});
		// Release comes after Enqueue so that a woken RunUntil finds the action already in the
		// queue.
		_pending.Release();
	}
}

class DevelopmentFeatures : IShowDevelopmentFeatures
{
	public bool ShowTestTools => true;

	public bool ShowDevelopmentFeatures => false;
}
