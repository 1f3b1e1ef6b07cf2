// Stand-in for Xamarin.iOS Foundation NSNotificationCenter: observers by notification name, called when one is posted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	public class NSNotification : NSObject
	{
		public NSNotification (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs (NSNotification notification)
		{
			Notification = notification;
		}

		public NSNotification Notification { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		/// <summary>The object that AddObserver returns and RemoveObserver takes.</summary>
		class Observer : NSObject
		{
			public string Name;
			public Action<NSNotification> Handler;
		}

		readonly List<Observer> observers = new List<Observer> ();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter ();

		public NSObject AddObserver (string name, Action<NSNotification> handler)
		{
			var observer = new Observer { Name = name, Handler = handler };
			lock (observers)
				observers.Add (observer);
			return observer;
		}

		/// <summary>Removes the observations that AddObserver answered with this object; any other object observes nothing.</summary>
		public void RemoveObserver (NSObject observer)
		{
			lock (observers)
				observers.Remove (observer as Observer);
		}

		public void PostNotificationName (string name)
		{
			Observer [] called;
			lock (observers)
				called = observers.Where (o => o.Name == name).ToArray ();
			var notification = new NSNotification (name);
			foreach (var observer in called)
				observer.Handler (notification);
		}
	}
}
