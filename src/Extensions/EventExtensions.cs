/*
 * Null-safe raising of events and delegates: each Raise does nothing when the delegate has no
 * subscribers. PropertyChanged raising goes through NotifyPropertyChangedRaiseStrategy.Instance
 * instead of invoking the handler directly. The overloads that take several event-argument objects
 * raise them one at a time, in the order they are passed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Core.Framework.Extension.NotifyPropertyChanged;

namespace Core.Framework.Extension.Extensions
{
    public static class EventExtensions
    {
        [DebuggerStepThrough]
        public static void Raise<T>(this EventHandler<T> action, object sender, T eventArgs) where T : EventArgs
        {
            // The null-conditional call makes an event with no subscribers a no-op.
            action?.Invoke(sender, eventArgs);
        }

        [DebuggerStepThrough]
        public static void Raise(this EventHandler action, object sender = null)
        {
            // The sender defaults to null and the arguments are always EventArgs.Empty.
            action?.Invoke(sender, EventArgs.Empty);
        }

        [DebuggerStepThrough]
        public static void Raise(this Action action)
        {
            action?.Invoke();
        }

        [DebuggerStepThrough]
        public static void Raise<T>(this Action<T> action, T argument)
        {
            action?.Invoke(argument);
        }

        [DebuggerStepThrough]
        public static void Raise<T1, T2>(this Action<T1, T2> action, T1 argument1, T2 argument2)
        {
            action?.Invoke(argument1, argument2);
        }

        [DebuggerStepThrough]
        public static void Raise<T1, T2, T3>(this Action<T1, T2, T3> action, T1 argument1, T2 argument2, T3 argument3)
        {
            action?.Invoke(argument1, argument2, argument3);
        }

		[DebuggerStepThrough]
		public static void Raise(this PropertyChangedEventHandler action, INotifyPropertyChanged sender, string propertyName) 
		{
			// Wraps the name in PropertyChangedEventArgs and hands it to the shared strategy.
			NotifyPropertyChangedRaiseStrategy.Instance.Raise(action, sender, new PropertyChangedEventArgs(propertyName));
        }

        [DebuggerStepThrough]
        public static void RaiseAllPropertiesChanged(this PropertyChangedEventHandler action, INotifyPropertyChanged sender)
        {
            // Under the INotifyPropertyChanged convention, a null property name signals that all
            // properties changed.
            NotifyPropertyChangedRaiseStrategy.Instance.Raise(action, sender, new PropertyChangedEventArgs(null));
        }

        [DebuggerStepThrough]
		public static void Raise(this PropertyChangedEventHandler action, INotifyPropertyChanged sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			NotifyPropertyChangedRaiseStrategy.Instance.Raise(action, sender, propertyChangedEventArgs);
        }
        
        [DebuggerStepThrough]
        public static void Raise(this PropertyChangedEventHandler action, INotifyPropertyChanged sender, PropertyChangedEventArgs args1, PropertyChangedEventArgs args2)
        {
            // Each argument set passes separately through the strategy, args1 first.
            Raise(action, sender, args1);
            Raise(action, sender, args2);
        }
        
        [DebuggerStepThrough]
        public static void Raise(this PropertyChangedEventHandler action, INotifyPropertyChanged sender, PropertyChangedEventArgs args1, PropertyChangedEventArgs args2, PropertyChangedEventArgs args3)
        {
            Raise(action, sender, args1);
            Raise(action, sender, args2);
            Raise(action, sender, args3);
        }
        
        [DebuggerStepThrough]
        public static void Raise(this PropertyChangedEventHandler action, INotifyPropertyChanged sender, PropertyChangedEventArgs args1, PropertyChangedEventArgs args2, PropertyChangedEventArgs args3, PropertyChangedEventArgs args4)
        {
            Raise(action, sender, args1);
            Raise(action, sender, args2);
            Raise(action, sender, args3);
            Raise(action, sender, args4);
        }

    }
}
