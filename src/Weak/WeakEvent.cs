using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Core.Framework.Extension.Weak
{
	/// <summary>
	/// Event delegate with WeakReference support
	/// </summary>
	public class WeakEvent
	{
		/// <summary>
		/// Not synchronized; concurrent Add, Remove and Raise are unsafe. Raise walks a copy, so a
		/// handler may add or remove during Raise.
		/// </summary>
		private readonly List<WeakDelegate> _eventHandlers = new List<WeakDelegate>();

		public void Raise(object sender)
		{
			// Entries whose targets are collected stay in the list; invoking them does nothing.
			foreach (var eventHandler in _eventHandlers.ToArray())
			{
				eventHandler.DynamicInvoke(sender, EventArgs.Empty);
			}
		}

		public void Add(EventHandler eventHandler)
		{
			_eventHandlers.Add(WeakDelegateFactory.Create(eventHandler));
		}

		public void Remove(EventHandler eventHandler)
		{
			// Remove works by value equality with a freshly built wrapper and removes only the
			// first match.
			_eventHandlers.Remove(WeakDelegateFactory.Create(eventHandler));
		}
	}
}
