/*
 * Defines an iOS platform effect whose attach and detach hooks do nothing and whose
 * property-change hook only calls the base class.
 */
using UIKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms;
using System.ComponentModel;

namespace PianoApp.iOS.Effects {
	public class BlurEffect : PlatformEffect {
		protected override void OnElementPropertyChanged(PropertyChangedEventArgs args) {
			base.OnElementPropertyChanged(args);
		}

		protected override void OnAttached() {

		}

		protected override void OnDetached() {

		}
	}
}
