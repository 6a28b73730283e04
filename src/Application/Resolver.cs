/*
 * Process-wide service locator that forwards Resolve and Create to a component context supplied
 * once through Initialize. A static mutex guards the initialized flag: Initialize, the readiness
 * check and CleanUp each take it, and LockInitialization lets a caller hold it across several
 * steps. InitializedTask and InitializedEvent announce completion. CleanUp clears the flag and
 * replaces the task source, so a later Initialize completes a fresh task.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Core.Container;
using Core.Framework.Extension.Disposables;
using Core.Framework.Extension.Extensions;
using Core.Framework.Extension.Threading.Asserts;
using JetBrains.Annotations;

namespace Core.Framework.Extension.Application
{
	public class Resolver : IResolver
	{
		[NotNull]
		public static readonly Resolver Instance = new Resolver();

		private static TaskCompletionSource<object?> _initializedCompletionSource = new TaskCompletionSource<object?>();
		private static readonly Mutex _initializationMutex = new Mutex();

		private IComponentContext _componentContext;

		public Task InitializedTask => _initializedCompletionSource.Task;
		public bool IsInitialized { get; private set; }

		public event Action? InitializedEvent;

		public IDisposable LockInitialization()
		{
			_initializationMutex.WaitOne();

			// Until the returned object is disposed, Initialize, Resolve, Create and CleanUp on
			// other threads wait for the mutex.
			return new RelayDisposable(() => { _initializationMutex.ReleaseMutex(); });
		}

		public void Initialize(IComponentContext componentContext)
		{
			ThreadAssert.IsMain();

			_initializationMutex.WaitOne();

			if (IsInitialized)
			{
				// The mutex is released before throwing, so a repeated call does not leave it
				// held.
				_initializationMutex.ReleaseMutex();
				throw new InvalidOperationException("Resolver was already initialized");
			}

			IsInitialized = true;
			_componentContext = componentContext;

			_initializationMutex.ReleaseMutex();

			// The task and the event fire only after the mutex is released, so continuations and
			// handlers can call Resolve without waiting on it.
			_initializedCompletionSource.SetResult(null);

			InitializedEvent.Raise();
		}

		public TService Resolve<TService>()
		{
			ThrowExceptionIfNotInitialized();

			return _componentContext.Resolve<TService>();
		}

		public object Resolve(Type serviceType)
		{
			ThrowExceptionIfNotInitialized();

			return _componentContext.Resolve(serviceType);
		}

		public TService Create<TService>()
		{
			ThrowExceptionIfNotInitialized();

			return _componentContext.Create<TService>();
		}

		public static void CleanUp()
		{
			_initializationMutex.WaitOne();
			_initializedCompletionSource = new TaskCompletionSource<object?>();
			Instance.IsInitialized = false;
			_initializationMutex.ReleaseMutex();
		}

		private void ThrowExceptionIfNotInitialized()
		{
			_initializationMutex.WaitOne();

			if (!IsInitialized)
			{
				_initializationMutex.ReleaseMutex();

				// When a debugger is attached, execution breaks here so the premature call is
				// visible before the exception unwinds.
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				throw new InvalidOperationException("Resolver is not initialized yet");
			}

			_initializationMutex.ReleaseMutex();
		}
	}
}
