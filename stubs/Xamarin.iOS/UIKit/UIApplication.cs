// Stand-in for Xamarin.iOS UIKit UIApplication: the host loop that launches the [Register]ed delegate and then follows commands read from standard input.
using System;
using System.Linq;
using System.Reflection;
using Foundation;

namespace UIKit
{
	public class UIApplication : NSObject
	{
		public const string DidBecomeActiveNotification = "UIApplicationDidBecomeActiveNotification";
		public const string WillResignActiveNotification = "UIApplicationWillResignActiveNotification";

		public static UIApplication SharedApplication { get; } = new UIApplication ();

		public UIApplicationDelegate Delegate { get; private set; }

		public UIWindow KeyWindow => Delegate?.Window;

		/// <summary>
		/// Creates the delegate registered under delegateClassName, launches and activates it, then reads
		/// commands: "background" (resign-active observers, then DidEnterBackground), "activate" (OnActivated,
		/// then become-active observers); "quit" or the end of input ends the run.
		/// </summary>
		public static void Main (string [] args, string principalClassName, string delegateClassName)
		{
			// principalClassName is ignored here, whereas UIKit uses it to choose the application
			// class. UIKit's Main also never returns, while this one returns on "quit" or at the
			// end of input.
			var type = AppDomain.CurrentDomain.GetAssemblies ()
				.SelectMany (TypesOf)
				.FirstOrDefault (t => t.GetCustomAttribute<RegisterAttribute> ()?.Name == delegateClassName && typeof (UIApplicationDelegate).IsAssignableFrom (t))
				?? throw new InvalidOperationException ("No delegate class is registered as " + delegateClassName);

			var app = SharedApplication;
			app.Delegate = (UIApplicationDelegate) Activator.CreateInstance (type);
			app.Delegate.FinishedLaunching (app, new NSDictionary ());
			app.Delegate.OnActivated (app);
			NSNotificationCenter.DefaultCenter.PostNotificationName (DidBecomeActiveNotification);

			string line;
			while ((line = Console.In.ReadLine ()) != null) {
				switch (line.Trim ()) {
				case "background":
					NSNotificationCenter.DefaultCenter.PostNotificationName (WillResignActiveNotification);
					app.Delegate.DidEnterBackground (app);
					break;
				case "activate":
					app.Delegate.OnActivated (app);
					NSNotificationCenter.DefaultCenter.PostNotificationName (DidBecomeActiveNotification);
					break;
				case "quit":
					return;
				case "":
					break;
				default:
					Console.Error.WriteLine ("Unknown command: " + line.Trim ());
					break;
				}
			}
		}

		static Type [] TypesOf (Assembly assembly)
		{
			try {
				return assembly.GetTypes ();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where (t => t != null).ToArray ();
			}
		}

		public static class Notifications
		{
			public static NSObject ObserveDidBecomeActive (EventHandler<NSNotificationEventArgs> handler)
				=> NSNotificationCenter.DefaultCenter.AddObserver (DidBecomeActiveNotification, n => handler (null, new NSNotificationEventArgs (n)));

			public static NSObject ObserveWillResignActive (EventHandler<NSNotificationEventArgs> handler)
				=> NSNotificationCenter.DefaultCenter.AddObserver (WillResignActiveNotification, n => handler (null, new NSNotificationEventArgs (n)));
		}
	}

	public class UIApplicationDelegate : NSObject
	{
		public virtual UIWindow Window { get; set; }

		public virtual bool FinishedLaunching (UIApplication application, NSDictionary launchOptions) => true;

		public virtual void OnActivated (UIApplication application)
		{
		}

		public virtual void DidEnterBackground (UIApplication application)
		{
		}
	}

	public interface IUINavigationControllerDelegate
	{
	}
}
