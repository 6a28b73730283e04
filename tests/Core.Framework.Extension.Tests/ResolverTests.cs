/*
 * Takes the static Resolver singleton through its life. After cleanup it refuses to resolve; once
 * initialized on the thread marked as main it serves the container's instances and raises its
 * event once, and a second Initialize throws. Holding LockInitialization blocks resolves on other
 * threads until it is released. Because the instance is process-wide, the test cleans up and
 * unsubscribes in finally and runs in the static-state collection.
 */
using System;
using System.Threading.Tasks;
using Core.Framework.Extension.Application;
using Core.Framework.Extension.Compression;
using Core.Framework.Extension.Threading.Asserts;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	[Collection(StaticStateCollection.Name)]
	public class ResolverTests
	{
		[Fact]
		public void ResolverInitializesOnceOnTheMainThreadAndCleansUp()
		{
			using var dispatcher = new TestDispatcher();
			var container = TestContainer.Build(dispatcher);
			var resolver = Resolver.Instance;
			var raised = 0;
			Action onInitialized = () => raised++;

			Resolver.CleanUp();
			Assert.Throws<InvalidOperationException>(() => resolver.Resolve<IGZipCompressionService>());

			// Marks the current thread as main before Initialize runs on it.
			ThreadAssert.MarkMainThread();
			resolver.InitializedEvent += onInitialized;
			try
			{
				resolver.Initialize(container);
				Assert.True(resolver.IsInitialized);
				Assert.True(resolver.InitializedTask.IsCompletedSuccessfully);
				Assert.Equal(1, raised);
				var compression = container.Resolve<IGZipCompressionService>();
				Assert.Same(compression, resolver.Resolve<IGZipCompressionService>());
				Assert.Same(compression, resolver.Resolve(typeof(IGZipCompressionService)));
				Assert.NotSame(compression, resolver.Create<IGZipCompressionService>());
				Assert.Throws<InvalidOperationException>(() => resolver.Initialize(container));

				Task<IGZipCompressionService> heldResolve;
				using (resolver.LockInitialization())
				{
					heldResolve = Task.Run(() => resolver.Resolve<IGZipCompressionService>());
					// The 200 ms wait must time out while the lock is held; once it is released
					// the resolve completes.
					Assert.False(heldResolve.Wait(200));
				}
				Assert.True(heldResolve.Wait(TimeSpan.FromSeconds(10)));

				// CleanUp leaves InitializedTask uncompleted and makes Create throw again.
				Resolver.CleanUp();
				Assert.False(resolver.IsInitialized);
				Assert.False(resolver.InitializedTask.IsCompleted);
				Assert.Throws<InvalidOperationException>(() => resolver.Create<IGZipCompressionService>());
			}
			finally
			{
				resolver.InitializedEvent -= onInitialized;
				Resolver.CleanUp();
			}
		}
	}
}
