// Stand-in for Xamarin.Forms.Platform.iOS FormsApplicationDelegate: starts the app, shows its main page and writes the page's visual tree (the renderer stand-in).
using System;
using System.Linq;
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
	public class FormsApplicationDelegate : UIApplicationDelegate
	{
		/// <summary>
		/// Starts the application, makes its MainPage appear, and renders the page: one UIView per element under
		/// the window's root view, and one line per element on standard output (type, x:Name, text).
		/// </summary>
		protected void LoadApplication (Application application)
		{
			application.SendStart ();

			var page = application.MainPage;
			page?.SendAppearing ();

			var root = new UIViewController ();
			if (page != null)
				root.View = Render (page, 0);
			Window = new UIWindow { RootViewController = root };
			Window.AddSubview (root.View);
		}

		static UIView Render (Element element, int depth)
		{
			var name = element.StyleId;
			var text = element.GetType ().GetProperty ("Text")?.GetValue (element) as string;
			Console.WriteLine (new string (' ', depth * 2) + element.GetType ().Name
				+ (string.IsNullOrEmpty (name) ? "" : " #" + name)
				+ (text == null ? "" : " \"" + text + "\""));

			var view = new UIView ();
			foreach (var child in ((IElementController) element).LogicalChildren.ToArray ())
				view.AddSubview (Render (child, depth + 1));
			return view;
		}
	}
}
