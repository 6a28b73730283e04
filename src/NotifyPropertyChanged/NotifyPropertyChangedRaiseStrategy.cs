using System.ComponentModel;

namespace Core.Framework.Extension.NotifyPropertyChanged
{
	/// <summary>
	/// Invokes the handler, when there is one, on the calling thread.
	/// </summary>
	public class NotifyPropertyChangedRaiseStrategy
	{
		public static readonly NotifyPropertyChangedRaiseStrategy Instance = new NotifyPropertyChangedRaiseStrategy();

		public void Raise(PropertyChangedEventHandler handler, INotifyPropertyChanged sender, PropertyChangedEventArgs args)
		{
			handler?.Invoke(sender, args);
		}
	}
}
