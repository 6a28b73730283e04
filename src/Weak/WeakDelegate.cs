/*
 * Keeps a delegate's target only through a WeakReference, so holding the wrapper does not keep the
 * target alive. DynamicInvoke calls the method by reflection while any original target is still
 * alive. Equality uses the current target and method, so WeakEvent.Remove can find a fresh wrapper
 * of the same handler.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Extensions;

namespace Core.Framework.Extension.Weak
{
	public abstract class WeakDelegate
	{
		private readonly MethodInfo _methodInfo;
		private readonly WeakReference _target;
		private readonly bool _hasTarget;

		protected WeakDelegate(Delegate source)
		{
			// A static method with no closed target has nothing to hold weakly and is always called.
			_target = new WeakReference(source.Target);
			_methodInfo = source.Method;
			_hasTarget = source.Target != null;
		}

		public virtual void DynamicInvoke(params object[] parametersValues)
		{
			var target = _target.Target;
			if (target == null && _hasTarget)
			{
				// Object has already been GC'd, so no need to call the method
				return;
			}

			try
			{
				if (!_methodInfo.IsStatic)
				{
					_methodInfo.Invoke(target, parametersValues);
				}
				else
				{
					// A static method closed over a first argument, such as an extension method,
					// gets that target placed before the given parameters.
					_methodInfo.Invoke(null, _hasTarget ? target.AsArray().Concat(parametersValues).ToArray() : parametersValues);
				}
			}
			catch (Exception ex)
			{
				// Exceptions from the call, including TargetInvocationException wrapping the
				// handler's own exception, are logged here instead of propagating.
				_logger.Info($"Internal WeakRefecence's IsAlive = {_target.IsAlive}, " +
							 "MethodName = " + _methodInfo?.Name + ", " +
							 $"IsStatic = {_methodInfo?.IsStatic}, " + 
							 "Parameters = " + string.Join(",", parametersValues));
				_logger.Error(ex, "CA-1740");
			}
		}

		private bool Equals(WeakDelegate other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Compares live targets, so after both targets are collected, two wrappers of the same
			// method compare equal.
			return Equals(other._target.Target, _target.Target) && Equals(other._methodInfo, _methodInfo);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			var other = obj as WeakDelegate;
			return other != null && Equals(other);

		}

		public override int GetHashCode()
		{
			unchecked
			{
				var target = _target.Target;
				// Uses the current target, so once the target is collected the hash comes from the
				// method alone.
				return ((target != null) ? target.GetHashCode() : 0) * 397 ^ (_methodInfo != null ? _methodInfo.GetHashCode() : 0);
			}
		}

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("WeakDelegate");
	}
}
