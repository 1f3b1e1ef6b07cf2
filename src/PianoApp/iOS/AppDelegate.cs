/*
 * Boots the Xamarin.Forms piano app on iOS and relays lifecycle and settings changes into it.
 * FinishedLaunching initializes Forms, the effects, the bootstrapper and purchase observation
 * before creating and loading the App, then subscribes to settings changes and turns on
 * multi-touch across the root view tree. Going to the background sends sleep, and activation sends
 * resume, except for the first activation after launch. Changes to five settings are forwarded as
 * a SettingsChangedMessage through the MvvmLight default messenger.
 */
using System.Linq;
using System.IO;

using Foundation;
using UIKit;

using PianoApp.ViewModels;
using PianoApp.Services;
using PianoApp.Messages;

using CoreMidi;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms;
using System.ComponentModel;

namespace PianoApp.iOS {
	// The UIApplicationDelegate for the application. This class is responsible for launching the
	// User Interface of the application, as well as listening (and optionally responding) to application events from iOS.
	[Register ("AppDelegate")]
	public class AppDelegate : FormsApplicationDelegate, IUINavigationControllerDelegate {
		/// <summary>
		/// Stays false until the first OnActivated call, which is the launch itself, so no resume
		/// is sent then.
		/// </summary>
		bool resumed;
		App pianoApp;

		void DisplayErrorMessage ()
		{
			// display an error message
			var alert = UIAlertController.Create("Configuration Error", "You have the demo storyboards selected in your build settings. Replace the \"Main Interface\" with \"Main.storyboard\" in your project's \"General\" settings.", UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));

			// With no key window or root controller, the alert is presented from a new view
			// controller instead.
			var presenter = UIApplication.SharedApplication.KeyWindow?.RootViewController;
			if (presenter == null)
				presenter = new UIViewController ();
			
			presenter.PresentViewController (alert, true, null);
		}

		public override bool FinishedLaunching (UIApplication app, NSDictionary options)
		{
			Forms.Init ();
			Effects.Effects.Init ();
			Bootstrap.Initialize ();
			Services.PurchaseManager.SharedManager.StartObserving ();

			pianoApp = new App ();
			LoadApplication (pianoApp);

			Settings.Current.PropertyChanged += OnSettingsPropertyChanged;

			// Runs once, so only views present at this moment get multi-touch; views added later
			// keep their own setting.
			EnableMultiTouch (Window.RootViewController.View);

			return base.FinishedLaunching (app, options);
		}

		public override void DidEnterBackground(UIApplication application)
		{
			if (pianoApp != null)
				pianoApp.SendSleep();
		}

		public override void OnActivated (UIApplication application)
		{
			// The first activation only sets the flag; each later one resumes the app.
			if (resumed)
			{
				if (pianoApp != null)
					pianoApp.SendResume();
			}
			else
				resumed = true;
		}

		void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any other property change is ignored and sends no message.
			if (e.PropertyName == nameof(Settings.ClientKey) || e.PropertyName == nameof(Settings.SaveClientKey)
				|| e.PropertyName == nameof(Settings.ClientSecret) || e.PropertyName == nameof(Settings.SaveClientSecret)
				|| e.PropertyName == nameof(Settings.AllowAnalytics))
			{
				SettingsChangedMessage m = new SettingsChangedMessage();
				// The message carries only the property that changed; its other fields keep their
				// defaults.
				if (e.PropertyName == nameof(Settings.ClientKey))
					m.ClientKey = Settings.Current.ClientKey;
				else if (e.PropertyName == nameof(Settings.SaveClientKey))
					m.SaveClientKey = Settings.Current.SaveClientKey;
				else if (e.PropertyName == nameof(Settings.ClientSecret))
					m.ClientSecret = Settings.Current.ClientSecret;
				else if (e.PropertyName == nameof(Settings.SaveClientSecret))
					m.SaveClientSecret = Settings.Current.SaveClientSecret;
				else if (e.PropertyName == nameof(Settings.AllowAnalytics))
					m.AllowAnalytics = Settings.Current.AllowAnalytics;

				GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(m);
			}
		}

		/// <summary>
		/// Depth-first: every descendant is handled before the view itself.
		/// </summary>
		void EnableMultiTouch (UIView view)
		{
			foreach (UIView v in view.Subviews)
				EnableMultiTouch (v);

			view.MultipleTouchEnabled = true;
		}

		public AppDelegate()
		{
		}
	}
}
