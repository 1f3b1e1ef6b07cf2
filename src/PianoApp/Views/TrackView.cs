using PianoApp.Models;
using Xamarin.Forms;

namespace PianoApp.Views
{
    /// <summary>
    /// The view of one track that MainMenuPage creates.
    /// </summary>
    public class TrackView : ContentView
    {
        public Track Track { get; set; }
    }
}
