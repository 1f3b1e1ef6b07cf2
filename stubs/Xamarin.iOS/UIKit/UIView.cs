// Stand-in for Xamarin.iOS UIKit views and controllers: a view tree, and presented alerts written to standard output.
using System;
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
	public class UIView : NSObject
	{
		readonly List<UIView> subviews = new List<UIView> ();

		public UIView [] Subviews => subviews.ToArray ();

		public bool MultipleTouchEnabled { get; set; }

		/// <summary>
		/// This stub only appends; UIKit takes the view out of any earlier superview and never
		/// lists it twice.
		/// </summary>
		public void AddSubview (UIView view) => subviews.Add (view);
	}

	public class UIWindow : UIView
	{
		public UIViewController RootViewController { get; set; }
	}

	public class UIViewController : NSObject
	{
		public UIView View { get; set; } = new UIView ();

		public UIViewController PresentedViewController { get; private set; }

		public void PresentViewController (UIViewController viewControllerToPresent, bool animated, Action completionHandler)
		{
			PresentedViewController = viewControllerToPresent;
			viewControllerToPresent.WasPresented ();
			completionHandler?.Invoke ();
		}

		protected virtual void WasPresented ()
		{
		}
	}

	public enum UIAlertControllerStyle
	{
		ActionSheet,
		Alert
	}

	public enum UIAlertActionStyle
	{
		Default,
		Cancel,
		Destructive
	}

	public class UIAlertAction : NSObject
	{
		public string Title { get; private set; }

		public UIAlertActionStyle Style { get; private set; }

		/// <summary>
		/// The handler is dropped, so no action ever runs; UIKit calls it when the action is
		/// tapped.
		/// </summary>
		public static UIAlertAction Create (string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
			=> new UIAlertAction { Title = title, Style = style };
	}

	public class UIAlertController : UIViewController
	{
		readonly List<UIAlertAction> actions = new List<UIAlertAction> ();

		public string Title { get; private set; }

		public string Message { get; private set; }

		public static UIAlertController Create (string title, string message, UIAlertControllerStyle preferredStyle)
			=> new UIAlertController { Title = title, Message = message };

		public void AddAction (UIAlertAction action) => actions.Add (action);

		protected override void WasPresented ()
		{
			Console.WriteLine ("[Alert] " + Title);
			Console.WriteLine ("  " + Message);
			foreach (var action in actions)
				Console.WriteLine ("  [" + action.Title + "]");
		}
	}
}
