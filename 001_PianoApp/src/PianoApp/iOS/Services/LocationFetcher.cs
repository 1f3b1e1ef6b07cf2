using CoreLocation;
using UIKit;
using PianoApp.Core.ViewModels;
using Xamarin.Forms;

using PianoApp.Services;

namespace PianoApp.iOS.Services
{
    public class LocationFetcher : ILocationFetcher
    {
    }
}
