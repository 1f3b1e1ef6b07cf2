/*
 * A page that hides the system bar and resets its buttons each time it appears. It receives import
 * messages through the MVVM Light messenger and turns each imported file or URL into a track,
 * which it shows, adds to history and saves. Closing unregisters from the messenger and saves
 * scaling values. It then hands the current track to the main menu's track view, releases the
 * menu's tracks, pops this modal page and then stops the player.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Commons.Music.Midi;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using PianoApp.Models;
using PianoApp.Messages;
using PianoApp.Converters;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using StatePageNamespace;

namespace PianoApp.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage ()
        {
            InitializeComponent ();

            // Import messages reach this page from construction until ClosePage unregisters it.
            Messenger.Default.Register<ImportFileMessage> (this, OnImportFile);
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();

            DependencyService.Get<ISystemBarService> ()?.Hide ();

            // Each appearance starts with all five buttons hidden, transparent and at half scale.
            ResetControls ();

            nameLabel.Text = Storage.Settings.Current?.Title;

            Storage.Relay.ShowFullScreen = false;
        }

        private void ResetControls ()
        {
            antiButton.Scale = musicButton.Scale = textButton.Scale = recordButton.Scale = sheetButton.Scale = 0.5;
            antiButton.Opacity = musicButton.Opacity = textButton.Opacity = recordButton.Opacity = sheetButton.Opacity = 0;

            antiButton.IsVisible = musicButton.IsVisible = textButton.IsVisible = recordButton.IsVisible = sheetButton.IsVisible = false;
        }

        private void OnPanUpdated (object sender, PanUpdatedEventArgs e)
        {
        }

        private void Handle_ValueChanged (object sender, ValueChangedEventArgs e)
        {
        }

        private async void ClosePage (object s, EventArgs e)
        {
            // Unregistering first keeps import messages from arriving while the page closes.
            Messenger.Default.Unregister (this);

            Storage.SaveScalingValues ();

            // The existing track view gets the settings' current track, so it shows the same track
            // as this page.
            if (MainMenuPage.CurrentTrackView != null)
                MainMenuPage.CurrentTrackView.Track = Storage.Settings.Current;

            (Application.Current.MainPage as MainMenuPage)?.ReleaseTracks ();

            // The player is stopped only after the modal pop finishes.
            await (Application.Current.MainPage as MainMenuPage)?.Detail.Navigation.PopModalAsync (false);

            (Application.Current.MainPage as MainMenuPage)?.StopPlayer ();
        }

        private void OnImportFile (ImportFileMessage msg)
        {
            // A message with no file result is ignored.
            if (msg.FileResult == null)
                return;

            Track track = null;
            string fileToSave = null;

            // Each import type chooses the path to save and the track. Midi and MidiUrl use the
            // first TrackList entry when Track is null, and Url builds the track from the URL
            // path. MidiView sets no path, so nothing is saved for it.
            if (msg.ImportType == ImportType.Midi)
            {
                fileToSave = msg.FileResult.MIDIFileResult.FilePath;
                track = msg.FileResult.MIDIFileResult.Track ?? msg.FileResult.MIDIFileResult.TrackList?.FirstOrDefault ();
            }
            else if (msg.ImportType == ImportType.File)
            {
                fileToSave = msg.FileResult.MIDIFileResult.FilePath;
                track = msg.FileResult.MIDIFileResult.Track;
            }
            else if (msg.ImportType == ImportType.Url)
            {
                fileToSave = msg.FileResult.FilePathURL;
                track = msg.FileResult.FilePathURL != null ? Music.TrackFromFilePath (msg.FileResult.FilePathURL) : null;
            }
            else if (msg.ImportType == ImportType.MidiUrl)
            {
                fileToSave = msg.FileResult.MIDIFileResult.FilePathURL;
                track = msg.FileResult.MIDIFileResult.Track ?? msg.FileResult.MIDIFileResult.TrackList?.FirstOrDefault ();
            }
            else if (msg.ImportType == ImportType.MidiView)
            {
                track = msg.FileResult.MIDIFileResult.Track;
            }

            // A track view is created only for a non-null track, but the history call below runs
            // even when track is null.
            if (track != null)
                (Application.Current.MainPage as MainMenuPage)?.CreateTrackView (track);

            Settings.AddToHistory (track);

            // For a Url import with no FilePathURL, fileToSave stays null and no file is saved.
            if (!String.IsNullOrEmpty (fileToSave))
                Storage.SaveTrack (fileToSave);
        }

        /// <summary>
        /// Builds a track view from the detail page's binding context. It then waits until that
        /// view has a track and fades its StackLayout content in over 500 ms.
        /// </summary>
        private async void ShowTrackView (Task task)
        {
            (Application.Current.MainPage as MainMenuPage)?.CreateTrackView (MainMenuPage.MasterDetailPage.Detail.BindingContext as Track);

            // This wait has no timeout and checks every 100 ms for as long as the track view or
            // its Track is null.
            while (MainMenuPage.CurrentTrackView?.Track == null)
            {
                await Task.Delay (100);
            }

            (MainMenuPage.CurrentTrackView.Content as StackLayout)?.FadeTo (1, 500);
        }
    }
}
