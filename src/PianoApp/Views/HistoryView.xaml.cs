/*
 * Shows a list of tracks. When a row appears, the track's image loads in the background. Tapping a
 * row raises ItemSelected with that row's item wrapped in ItemEventArgs, and the back button just
 * hides the view.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using PianoApp.Models;
using PianoApp.Converters;
using StatePageNamespace;

namespace PianoApp.Views
{
    public partial class HistoryView : ContentView
    {
        public event EventHandler ItemSelected;

        /// <summary>
        /// This property can only be set, and setting it changes the list's selected row.
        /// </summary>
        public Track SelectedTrack { set => listView.SelectedItem = value; }

        public HistoryView ()
        {
            InitializeComponent ();
        }

        private void BackButton_Clicked (object sender, EventArgs e) => IsVisible = false;

        private async void OnItemAppearing (object sender, ItemVisibilityEventArgs e)
        {
            if (e?.Item == null || e?.ItemIndex == -1)
            {
                return;
            }
            var track = e?.Item as Track;
            // An image is fetched only for a track with a file path and no image yet, so rows that
            // already have an image are not fetched again.
            if (!String.IsNullOrEmpty(track?.FilePath) && String.IsNullOrEmpty(track?.Image))
            {
                track.Image = await Music.GetTrackImageAsync (track, ScreenScale.ImageSizeKey);
            }
        }

        private void OnItemTapped (object sender, ItemTappedEventArgs e)
        {
            // The lock makes the ItemSelected raise wait for, and block, any other code that locks
            // Storage.Tag.
            lock (Storage.Tag)
            {
                if (e?.Item != null)
                    ItemSelected?.Invoke (this, new ItemEventArgs<object> (e.Item));
            }
        }

        /// <summary>
        /// The list shows nothing until a new source is assigned.
        /// </summary>
        public void ReleaseTracks () => listView.ItemsSource = null;
    }
}
