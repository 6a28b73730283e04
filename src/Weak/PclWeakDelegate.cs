using System;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// WeakDelegate implementation for PCL profiles
	/// </summary>
	class PclWeakDelegate : WeakDelegate
	{
		/// <summary>
		/// Adds nothing to the base behavior.
		/// </summary>
		internal PclWeakDelegate(Delegate source)
			: base(source)
		{
		}
	}
}
