/*
 * An iOS class implementing ILocationFetcher, with no members of its own.
 */
using CoreLocation;
using UIKit;
using Xamarin.Forms;

using PianoApp.Services;

namespace PianoApp.iOS.Services
{
    public class LocationFetcher : ILocationFetcher
    {
    }
}
