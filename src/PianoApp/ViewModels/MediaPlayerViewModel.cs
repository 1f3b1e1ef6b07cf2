/*
 * Keeps the media player's selected track; setting it notifies nothing.
 */
using PianoApp.Models;

namespace PianoApp.ViewModels
{
    public class MediaPlayerViewModel : BaseViewModel
    {
        public Track SelectedTrack { get; set; }
    }
}
