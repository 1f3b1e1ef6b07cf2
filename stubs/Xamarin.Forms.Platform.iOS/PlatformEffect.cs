// Stand-in for Xamarin.Forms.Platform.iOS PlatformEffect: an effect on a UIKit container and control.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
	public abstract class PlatformEffect : PlatformEffect<UIView, UIView>
	{
	}
}
