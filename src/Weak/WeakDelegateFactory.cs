/*
 * Creates WeakDelegate objects through the implementation factory set by Initialize; Create throws
 * InvalidOperationException until then.
 */
using System;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// Creates WeakDelegate instances using the configured implementation factory
	/// </summary>
	public static class WeakDelegateFactory
	{
		#region static methods
		private static IWeakDelegateImplementationFactory _implementationFactory;

		public static void Initialize(IWeakDelegateImplementationFactory implementationFactory)
		{
			_implementationFactory = implementationFactory;
		}

		public static WeakDelegate Create(Delegate source)
		{
			if (_implementationFactory == null)
			{
				throw new InvalidOperationException("WeakDelegateFactory is not initialized");
			}
			
			// Each call returns a new wrapper, so callers must compare with Equals, not by
			// reference.
			return _implementationFactory.Create(source);
		}
		#endregion
	}
}
