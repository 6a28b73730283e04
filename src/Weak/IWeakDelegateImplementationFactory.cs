using System;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// provides factory interface for WeakDelegate implementations that capture different PCL profiles
	/// </summary>
	public interface IWeakDelegateImplementationFactory
	{
		/// <summary>
		/// Each call must return a new wrapper for the given delegate.
		/// </summary>
		WeakDelegate Create(Delegate source);
	}
}
