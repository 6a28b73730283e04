/*
 * Builds a container around a test dispatcher and checks how its registrations behave. Each type
 * marked with an export attribute must resolve under every service type it lists, with the
 * lifetime it declares. A resolver and a factory wrapper must hand out the container's own
 * instances. The verbose logging flag is shared between its two service views, compression
 * round-trips data, and a stopwatch measurement logs when disposed. Every test builds its own
 * container, so no state crosses between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Core.Container;
using Core.Container.Attributes;
using Core.Framework.Extension.Application;
using Core.Framework.Extension.Application.Configuration;
using Core.Framework.Extension.Callbacks;
using Core.Framework.Extension.Collections;
using Core.Framework.Extension.Compression;
using Core.Framework.Extension.FileManagement;
using Core.Framework.Extension.Implementation.Autofac;
using Core.Framework.Extension.Implementation.Compression;
using Core.Framework.Extension.Instrumentation;
using Core.Framework.Extension.Serialization;
using Core.Framework.Extension.Tasks;
using Core.Framework.Extension.Threading.Timers.PowerConsuming;
using Core.Framework.Extension.Time;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class ContainerTests
	{
		[Fact]
		public void ModulesRegisterEachServiceWithItsLifetime()
		{
			using var dispatcher = new TestDispatcher();
			var container = TestContainer.Build(dispatcher);

			// Reflects over the assembly that holds GeneratedAssemblyModule and keeps only types
			// carrying ExportAttribute, pairing each with its attribute so the loop can compare
			// resolved type and lifetime.
			var exported = typeof(GeneratedAssemblyModule).Assembly.GetTypes()
				.Select(type => (type, export: type.GetCustomAttribute<ExportAttribute>()))
				.Where(pair => pair.export != null)
				.ToList();
			// Pins the number of exported types; adding or removing an export attribute in that
			// assembly changes this count.
			Assert.Equal(14, exported.Count);

			foreach (var (type, export) in exported)
			{
				// The first listed service type gives the reference instance. For a
				// single-instance export every other service type must return that same object,
				// and for any other kind each resolve must give a fresh one; comparing the two
				// booleans checks both cases at once.
				var first = container.Resolve(export.ServiceTypes[0]);
				foreach (var serviceType in export.ServiceTypes)
				{
					var instance = container.Resolve(serviceType);
					Assert.IsType(type, instance);
					Assert.Equal(export.InstanceKind == InstanceKind.SingleInstance, ReferenceEquals(first, instance));
				}
			}

			// Spot checks outside the reflection loop: the queue and the cancelable action factory
			// are created per resolve, while the seven service types in the array below are
			// shared.
			Assert.NotSame(container.Resolve<IFixedSizeQueue<int>>(), container.Resolve<IFixedSizeQueue<int>>());
			Assert.NotSame(container.Resolve<ICancelableActionFactory>(), container.Resolve<ICancelableActionFactory>());
			foreach (var shared in new[] { typeof(IMemoryStreamService), typeof(ITimeZoneInfoProvider), typeof(ITimeZoneService),
				         typeof(IBinarySerializer), typeof(IFileService), typeof(ITaskFactory), typeof(ITaskSchedulersProvider) })
			{
				Assert.Same(container.Resolve(shared), container.Resolve(shared));
			}
		}

		[Fact]
		public void ComponentContextResolverAndFactoryGiveTheContainersServices()
		{
			using var dispatcher = new TestDispatcher();
			using var otherDispatcher = new TestDispatcher();
			// The register callback adds an instance registration so the two-type Resolve overload
			// has an IFactory<string, int> to find; LengthFactory returns the string length, so
			// "abc" yields 3.
			var container = TestContainer.Build(dispatcher, register: builder => builder.RegisterInstance<IFactory<string, int>>(new LengthFactory()));
			var resolver = new ComponentContextResolver(container);

			var compression = resolver.Resolve<IGZipCompressionService>();
			Assert.Same(compression, resolver.Resolve(typeof(IGZipCompressionService)));
			// Resolve and Factory.Create both return the shared compression instance, while the
			// resolver's Create builds a new GZipCompressionService.
			Assert.Same(compression, new Factory<IGZipCompressionService>(container).Create());
			var created = resolver.Create<IGZipCompressionService>();
			Assert.IsType<GZipCompressionService>(created);
			Assert.NotSame(compression, created);
			Assert.Equal(3, resolver.Resolve<string, int>("abc"));

			// The named Parameter overrides the mainThreadDispatcher constructor argument, binding
			// the timer to otherDispatcher instead of the container's dispatcher; the tick thread
			// check below proves the override took effect.
			using var timer = resolver.Resolve<IPowerConsumingMainThreadTimer>(new Parameter("mainThreadDispatcher", otherDispatcher));
			using var ticked = new ManualResetEventSlim();
			var tickThreadId = 0;
			timer.Interval = TimeSpan.FromMilliseconds(10);
			timer.Tick += () =>
			{
				tickThreadId = Environment.CurrentManagedThreadId;
				ticked.Set();
			};
			timer.Start();
			// The ten-second wait bounds the test if the timer never ticks.
			Assert.True(ticked.Wait(TimeSpan.FromSeconds(10)));
			Assert.Equal(otherDispatcher.ThreadId, tickThreadId);
		}

		[Fact]
		public void VerboseLoggingFlagSetThroughTheServiceIsSeenThroughTheProvider()
		{
			using var dispatcher = new TestDispatcher();
			var container = TestContainer.Build(dispatcher);
			var provider = container.Resolve<IVerboseLoggingProvider>();

			// The provider starts with full logging off, and setting the flag through the service
			// changes what the provider reports, so both views read one state.
			Assert.False(provider.IsFullLogEnabled);
			container.Resolve<IVerboseLoggingService>().IsFullLogEnabled = true;
			Assert.True(provider.IsFullLogEnabled);
		}

		[Fact]
		public void CompressionRoundTripsAndMemoryStreamServiceGivesTheBuffer()
		{
			using var dispatcher = new TestDispatcher();
			var container = TestContainer.Build(dispatcher);
			var compression = container.Resolve<IGZipCompressionService>();
			// A thousand repeated characters plus a short tail compress well, so the compressed
			// length must be below the input length.
			var bytes = Encoding.UTF8.GetBytes(new string('a', 1000) + "tail");

			var compressed = compression.Compress(bytes);
			Assert.True(compressed.Length < bytes.Length);
			Assert.Equal(bytes, compression.Decompress(compressed));

			// Capacity 16 with only 3 bytes written: GetBuffer returns the underlying array at its
			// full length of 16, not an array cut to the written length, so only the first three
			// bytes are compared.
			var stream = new MemoryStream(16);
			stream.Write(new byte[] { 1, 2, 3 });
			var buffer = container.Resolve<IMemoryStreamService>().GetBuffer(stream);
			Assert.Equal(16, buffer.Length);
			Assert.Equal(new byte[] { 1, 2, 3 }, buffer.Take(3));
		}

		[Fact]
		public void StopwatchMeasurementLogsTheTitleAndTimeOnDispose()
		{
			using var dispatcher = new TestDispatcher();
			var container = TestContainer.Build(dispatcher);
			var strategy = new RecordingLoggerCreationStrategy();

			// Nothing is logged while the scope is open; disposing it writes one Info line whose
			// title is "Load {0}" formatted with 7, giving 'Load 7', followed by the elapsed
			// milliseconds.
			using (container.Resolve<IStopwatchMeasurmentsService>().Measure(strategy.GetLoggerWithName("Load"), "Load {0}", 7))
			{
				Assert.Empty(strategy.Lines);
			}

			Assert.Matches(@"^DummyLogger\|Info\|Load\|Measured action: 'Load 7' - \d+ ms$", Assert.Single(strategy.Lines));
		}

		/// <summary>
		/// Returns the string length so the two-type resolve has a predictable result.
		/// </summary>
		private class LengthFactory : IFactory<string, int>
		{
			public int Create(string parameter)
			{
				return parameter.Length;
			}
		}
	}
}
