/*
 * Main-screen state for the piano app, exposed as bindable properties. These cover key-state and
 * audio-spectrum arrays, visibility flags for menus and overlays, tempo and time-display settings,
 * camera choice, keyboard position, and the current track with its title, subtitle and artist.
 * Every property setter here writes through SetValue on its bindable property, so assigning a
 * value notifies bound views. The constructor sets the cached child view models and the share
 * button to null and allocates both float arrays. InvalidatePlayer ties the mode flag to the media
 * player: outside piano mode it passes the media player's selected track back through SelectTrack.
 */
using Plugin.FilePicker;
using PianoApp.Models;
using PianoApp.Services;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        public MainViewModel(IPianoGame pianoGame, IMidiService midiService, IMidiController midiController)
        {
			// The child view models, share button and spectrum cache start as null and stay so
			// until other code assigns them, so anything reading them must allow for null.
			mShareButton = null;
			mMusicSheetViewModel = null;
			mArtistsViewModel = null;
			mSceneSelectionViewModel = null;
			mMediaPlayerViewModel = null;
			mAudioSpectrumValues = null;
			// Both arrays get 88 entries, so they share one length and the same index is valid in
			// both. Assigning through the setters means bound views receive the new arrays.
			KeyStates = new float[88];
			AudioSpectrum = new float[88];
        }

        void InvalidatePlayer()
        {
            // Reads the bindable value directly. In piano mode nothing happens; otherwise the
            // media player's SelectedTrack is passed to SelectTrack so that track is selected
            // again.
            if (!(bool)GetValue(IsPianoModeProperty))
            {
                this.SelectTrack(this.MediaPlayerViewModel.SelectedTrack);
            }
        }

        private void OnKeyStatesChanged(float[] oldKeyStates, float[] newKeyStates)
        {
        }

        public float[] KeyStates
        {
            // Assigning a new array goes through SetValue and notifies bindings. Changing elements
            // of the existing array in place bypasses this setter, so no notification is raised.
            set { SetValue(KeyStatesProperty, value); }
        }

        private void OnAudioSpectrumChanged(float[] oldSpectrum, float[] newSpectrum)
        {
        }

        public float[] AudioSpectrum
        {
            // Same rule as KeyStates: only assigning a new array raises a change.
            set { SetValue(AudioSpectrumProperty, value); }
        }

        public bool HasMenuShadow
        {
            set { SetValue(HasMenuShadowProperty, value); }
        }


        public bool IsMusicSheetVisible
        {
            set { SetValue(IsMusicSheetVisibleProperty, value); }
        }

        public bool IsSharing
        {
            set
            {
                SetValue(IsSharingProperty, value);
            }
        }

        public bool IsLoading
        {
            set { SetValue(IsLoadingProperty, value); }
        }

        public string LoadingText
        {
            set { SetValue(LoadingTextProperty, value); }
        }

        public bool IsMusicSheetAvailable
        {
            set { SetValue(IsMusicSheetAvailableProperty, value); }
        }

        private void OnIsMusicSheetAvailableChanged(bool oldValue, bool newValue)
        {
        }

        public bool IsMidiMode
        {
            set { SetValue(IsMidiModeProperty, value); }
        }

        private void OnIsMidiModeChanged(bool oldValue, bool newValue)
        {
        }


        public bool IsShadowVisible
        {
            set { SetValue(IsShadowVisibleProperty, value); }
        }

        private void OnIsShadowVisibleChanged(bool oldValue, bool newValue)
        {
        }


        public bool IsTitleVisible
        {
            set { SetValue(IsTitleVisibleProperty, value); }
        }

        public bool IsSettingsVisible
        {
            set
            {
                SetValue(IsSettingsVisibleProperty, value);
            }
        }

        public bool IsAboutVisible
        {
            set
            {
                SetValue(IsAboutVisibleProperty, value);
            }
        }


        public bool IsSceneMenuVisible
        {
            set { SetValue(IsSceneMenuVisibleProperty, value); }
        }

        public bool IsMediaPlayerVisible
        {
            set { SetValue(IsMediaPlayerVisibleProperty, value); }
        }

        public bool IsMainMenuVisible
        {
            set { SetValue(IsMainMenuVisibleProperty, value); }
        }


        public double TempoValue
        {
            set { SetValue(TempoValueProperty, value); }
        }

        public bool IsTempoMenuVisible
        {
            set { SetValue(IsTempoMenuVisibleProperty, value); }
        }

        public bool IsReversedTime
        {
            set { SetValue(IsReversedTimeProperty, value); }
        }

        public int SelectedCameraIndex
        {
            set { SetValue(SelectedCameraIndexProperty, value); }
        }

        public bool IsCameraIntroEnabled
        {
            set { SetValue(IsCameraIntroEnabledProperty, value); }
        }

        /// <summary>
        /// InvalidatePlayer reads this flag, and while it is true InvalidatePlayer leaves the
        /// player's track alone.
        /// </summary>
        public bool IsPianoMode
        {
            set { SetValue(IsPianoModeProperty, value); }
        }

        private void OnIsPianoModeChanged(bool oldValue, bool newValue)
        {
        }


        public int KeyboardTapIndex
        {
            set
            {
                SetValue(KeyboardTapIndexProperty, value);
            }
        }

        public double KeyboardOffset
        {
            set { SetValue(KeyboardOffsetProperty, value); }
        }

        public double CurrentValue
        {
            set { SetValue(CurrentValueProperty, value); }
        }

        public Track SelectedTrack
        {
            set { SetValue(SelectedTrackProperty, value); }
        }

        public string Title
        {
            set { SetValue(TitleProperty, value); }
        }

        void OnTitleChanged(string oldValue, string newValue)
        {
        }

        public string SubTitle
        {
            set { SetValue(SubTitleProperty, value); }
        }

        private void OnSubTitleChanged(string oldValue, string newValue)
        {
        }

        public Artist Artist
        {
            // Unlike the setter-only properties above, Artist has a public getter and a private
            // setter, so only code in this class can change the artist.
            get { return (Artist)GetValue(ArtistProperty); }
            private set { SetValue(ArtistProperty, value); }
        }

        private void OnArtistChanged(Artist oldValue, Artist newValue)
        {
        }

        public void StoreTrack()
        {
        }

        public void RestoreTrack()
        {
        }

        public void ToggleTimeMode()
        {
        }

        void UpdateAudioSpectrum(float[] keyStates)
        {
        }
    }
}
