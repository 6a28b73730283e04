using System;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// IWeakDelegateImplementationFactory implementation for PCL profiles
	/// </summary>
	public class PclWeakDelegateImplementationFactory : IWeakDelegateImplementationFactory
	{
		/// <summary>
		/// Returns a new PclWeakDelegate for every call, so equality relies on WeakDelegate.Equals.
		/// </summary>
		public WeakDelegate Create(Delegate source)
		        {
			return new PclWeakDelegate(source);
		}
	}
}
