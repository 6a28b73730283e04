using System.Threading;

namespace Core.Framework.Extension.Threading
{
	/// <summary>
	/// Stores the flag as int because Interlocked has no bool overload on this target; 1 means
	/// true, 0 false.
	/// </summary>
	public class InterlockedBoolean
    {
        private int _value;

		public InterlockedBoolean(bool initialValue = false)
        {
			_value = initialValue ? 1 : 0;
        }

		public bool Value => _value == 1;

		/// <summary>
		/// Sets a new value and returns the old one as an atomic operation.
		/// </summary>
		public bool Set(bool newValue)
        {
			// Returns the previous value, e.g. Set(true) returning false means this caller made
			// the transition.
			return Interlocked.Exchange(ref _value, newValue ? 1 : 0) == 1;
        }

		/// <summary>
		/// Compares the <see cref="Value"/> with the comparand parameter and, if equal, replaces it with the new value.
		/// Returns the original <see cref="Value"/> as an atomic operation.
		/// </summary>
		public bool CompareExchange(bool newValue, bool comparand)
        {
			return Interlocked.CompareExchange(ref _value, newValue ? 1 : 0, comparand ? 1 : 0) == 1;
        }
 	}
}
