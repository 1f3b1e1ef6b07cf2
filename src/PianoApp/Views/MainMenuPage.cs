using PianoApp.Models;
using Xamarin.Forms;

namespace PianoApp.Views
{
    /// <summary>
    /// The menu page with the track view. The app's main page is MainPage, so nothing here creates
    /// this page.
    /// </summary>
    public class MainMenuPage : MasterDetailPage
    {
        public static TrackView CurrentTrackView { get; private set; }

        public static MasterDetailPage MasterDetailPage { get; set; }

        public void CreateTrackView(Track track) => CurrentTrackView = new TrackView { Track = track };

        public void ReleaseTracks()
        {
        }

        public void StopPlayer()
        {
        }
    }
}
