/*
 * Declares the main view model's bindable properties, the child view models and share button it
 * holds, and a helper that selects a track. Nine properties pass each change to an On...Changed
 * handler with the old and new values cast to the property's type; the rest only store the value
 * and notify bindings. Xamarin.Forms calls a handler only when the new value differs from the
 * stored one by Equals, and only after storing it, so a handler that reads its property sees the
 * new value.
 */
using PianoApp.Models;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Arrays compare by reference, so changing the stored array's elements and setting that
        /// same array again counts as no change and OnKeyStatesChanged does not run; only a
        /// different array instance triggers it.
        /// </summary>
        public static readonly BindableProperty KeyStatesProperty = BindableProperty.Create(nameof(KeyStates), typeof(float[]), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnKeyStatesChanged((float[])oldValue, (float[])newValue));
        /// <summary>
        /// Same reference rule as KeyStates: the handler runs only when a new float[] is set.
        /// </summary>
        public static readonly BindableProperty AudioSpectrumProperty = BindableProperty.Create(nameof(AudioSpectrum), typeof(float[]), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnAudioSpectrumChanged((float[])oldValue, (float[])newValue));
        /// <summary>
        /// No propertyChanged callback: setting HasMenuShadow, or any property here declared
        /// without one, only stores the value and notifies bindings.
        /// </summary>
        public static readonly BindableProperty HasMenuShadowProperty = BindableProperty.Create(nameof(HasMenuShadow), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsMusicSheetVisibleProperty = BindableProperty.Create(nameof(IsMusicSheetVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsSharingProperty = BindableProperty.Create(nameof(IsSharing), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty LoadingTextProperty = BindableProperty.Create(nameof(LoadingText), typeof(string), typeof(MainViewModel));
        public static readonly BindableProperty IsMusicSheetAvailableProperty = BindableProperty.Create(nameof(IsMusicSheetAvailable), typeof(bool), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnIsMusicSheetAvailableChanged((bool)oldValue, (bool)newValue));
        /// <summary>
        /// Setting IsMidiMode to the value it already holds runs no handler, so OnIsMidiModeChanged
        /// sees only real flips such as false to true.
        /// </summary>
        public static readonly BindableProperty IsMidiModeProperty = BindableProperty.Create(nameof(IsMidiMode), typeof(bool), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnIsMidiModeChanged((bool)oldValue, (bool)newValue));
        /// <summary>
        /// IsShadowVisible has its own handler while HasMenuShadow above has none; the two are
        /// separate values.
        /// </summary>
        public static readonly BindableProperty IsShadowVisibleProperty = BindableProperty.Create(nameof(IsShadowVisible), typeof(bool), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnIsShadowVisibleChanged((bool)oldValue, (bool)newValue));
        public static readonly BindableProperty IsTitleVisibleProperty = BindableProperty.Create(nameof(IsTitleVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsSettingsVisibleProperty = BindableProperty.Create(nameof(IsSettingsVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsAboutVisibleProperty = BindableProperty.Create(nameof(IsAboutVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsSceneMenuVisibleProperty = BindableProperty.Create(nameof(IsSceneMenuVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsMediaPlayerVisibleProperty = BindableProperty.Create(nameof(IsMediaPlayerVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsMainMenuVisibleProperty = BindableProperty.Create(nameof(IsMainMenuVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty TempoValueProperty = BindableProperty.Create(nameof(TempoValue), typeof(double), typeof(MainViewModel));
        public static readonly BindableProperty IsTempoMenuVisibleProperty = BindableProperty.Create(nameof(IsTempoMenuVisible), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsReversedTimeProperty = BindableProperty.Create(nameof(IsReversedTime), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty SelectedCameraIndexProperty = BindableProperty.Create(nameof(SelectedCameraIndex), typeof(int), typeof(MainViewModel));
        public static readonly BindableProperty IsCameraIntroEnabledProperty = BindableProperty.Create(nameof(IsCameraIntroEnabled), typeof(bool), typeof(MainViewModel));
        public static readonly BindableProperty IsPianoModeProperty = BindableProperty.Create(nameof(IsPianoMode), typeof(bool), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnIsPianoModeChanged((bool)oldValue, (bool)newValue));
        public static readonly BindableProperty KeyboardTapIndexProperty = BindableProperty.Create(nameof(KeyboardTapIndex), typeof(int), typeof(MainViewModel));
        public static readonly BindableProperty KeyboardOffsetProperty = BindableProperty.Create(nameof(KeyboardOffset), typeof(double), typeof(MainViewModel));
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(nameof(CurrentValue), typeof(double), typeof(MainViewModel));
        public static readonly BindableProperty SelectedTrackProperty = BindableProperty.Create(nameof(SelectedTrack), typeof(Track), typeof(MainViewModel));
        /// <summary>
        /// Null is a valid old or new value here: the string casts pass null through, e.g. the
        /// first title set gives oldValue null.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnTitleChanged((string)oldValue, (string)newValue));
        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnSubTitleChanged((string)oldValue, (string)newValue));
        /// <summary>
        /// Holds an Artist model object, unlike ImportViewModel.Artist, which is a string; the
        /// casts pass null through.
        /// </summary>
        public static readonly BindableProperty ArtistProperty = BindableProperty.Create(nameof(Artist), typeof(Artist), typeof(MainViewModel),
            propertyChanged: (obj, oldValue, newValue) => ((MainViewModel)obj).OnArtistChanged((Artist)oldValue, (Artist)newValue));

        /// <summary>
        /// Private references with no initializers, so each is null until assigned.
        /// </summary>
        Button mShareButton;
        MusicSheetViewModel mMusicSheetViewModel;
        ArtistsViewModel mArtistsViewModel;
        BaseViewModel mSceneSelectionViewModel;
        MediaPlayerViewModel mMediaPlayerViewModel;
        float[] mAudioSpectrumValues;

        /// <summary>
        /// Returns the field as it stands, null before mMediaPlayerViewModel is assigned; there is
        /// no setter.
        /// </summary>
        public MediaPlayerViewModel MediaPlayerViewModel => mMediaPlayerViewModel;

        /// <summary>
        /// Assigns the SelectedTrack property; SelectedTrackProperty registers no change callback
        /// above.
        /// </summary>
        void SelectTrack(Track track)
        {
            SelectedTrack = track;
        }
    }
}
