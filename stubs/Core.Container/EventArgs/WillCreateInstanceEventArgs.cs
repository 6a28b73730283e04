// Stands in for Core.Container, the maker's DI container, which is not served.
using System;

namespace Core.Container.EventArgs
{
	public class WillCreateInstanceEventArgs
	{
		public WillCreateInstanceEventArgs(Type type)
		{
			Type = type;
		}

		public Type Type { get; }
	}
}
