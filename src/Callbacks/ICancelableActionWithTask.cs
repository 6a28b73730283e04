using System;
using System.Threading.Tasks;

namespace Core.Framework.Extension.Callbacks
{
	/// <summary>
	/// Task ends canceled, completed or faulted with what ExecuteIfNotCanceled did.
	/// </summary>
	public interface ICancelableActionWithTask
	{
		Task Task { get; }

		Action Action { get; }

		void ExecuteIfNotCanceled();
	}
}
