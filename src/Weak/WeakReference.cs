using System;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// represents a weak reference, which references an object while still allowing this
	/// object to be garbage collected.
	/// </summary>
	public class WeakReference<T> where T : class
	{
		private readonly WeakReference _weakReference;
		/// <summary>
		/// Captured at construction so the hash stays stable after the target is collected; null
		/// targets use this wrapper's own identity hash.
		/// </summary>
		private readonly int _hashCode;

		public WeakReference(T target)
		{
			_weakReference = new WeakReference(target);
			_hashCode = target?.GetHashCode() ?? base.GetHashCode();
		}

		public T Target => (T)_weakReference.Target;

		public bool IsAlive => _weakReference.IsAlive;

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

			// An exact type check, so subclasses never compare equal.
			if (obj.GetType() != typeof(WeakReference<T>))
			{
				return false;
			}

			var other = (WeakReference<T>) obj;
			var thisTarget = Target;
			var otherTarget = other.Target;
			// Collected or null targets never compare equal, even to the same wrapper's
			// counterpart holding null.
			if (thisTarget == null || otherTarget == null)
			{
				return false;
			}

			if (ReferenceEquals(thisTarget, otherTarget))
			{
				return true;
			}

			return thisTarget.Equals(otherTarget);
		}

		public override int GetHashCode()
		{
			return _hashCode;
		}

		/// <summary>
		/// Static Equals handles null operands before calling the override.
		/// </summary>
		public static bool operator ==(WeakReference<T> left, WeakReference<T> right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(WeakReference<T> left, WeakReference<T> right)
		{
			return !Equals(left, right);
		}
	}

	/// <summary>
	/// extension methods on objects for creating a weak reference
	/// </summary>
	public static class WeakReferenceExtensions
	{
		/// <summary>
		/// creates a weak reference from a target
		/// </summary>
		public static WeakReference<T> AsWeakReference<T>(this T target) where T : class
		{
			return new WeakReference<T>(target);
		}
	}
}
