/*
 * Keeps the app's preferences on one shared Settings object: a backing field per preference, the
 * Current accessor that builds the object on first read, and the account and analytics properties.
 * Each of those five properties sends its setter through SetProperty, which hands the field, the
 * value and a callback raising OnPropertyChanged with the property's name to Bindable.SetProperty,
 * and returns what that call returns. The onboarding, Bluetooth, hardware output, latency, delay
 * and volume values are auto-properties, so setting them raises no change notification.
 */
using System;
using System.Runtime.CompilerServices;

using PianoApp.Helpers;
using PianoApp.Models.OSMD;

namespace PianoApp.Services
{
    public partial class Settings
    {
        /// <summary>
        /// Backing store of Current: null until Current is first read, which assigns it, so every
        /// later read returns that same object.
        /// </summary>
        private static Settings _current;

        private bool _isMusicDeskVisible;
        private bool _isChairVisible;
        private bool _hasColoredKeys;
        private bool _hasFixedFramerate;
        private bool _isSustainEnabled;
        private bool _isLightingEnabled;
        private bool _isVisualizationEnabled;
        private bool _isMidiOutputEnabled;
        private string _selectedInputDevice;
        private string _selectedOutputDevice;
        private bool _isAutoScrollEnabled;
        private bool _isCursorVisible;
        private bool _isCursorTextVisible;
        private bool _isDebugMode;
        private bool _isPianoMode;
        private ReverbPreset _reverbMode;
        private NotationFormat _notation;
        private bool _isKeyboardVisible;
        private DateTime _firstLaunchDate;
        private string _lastTrack;
        private string _lastAuthor;
        private string _selectedBank;

        private string _clientKey;
        private bool _saveClientKey;
        private string _clientSecret;
        private bool _saveClientSecret;
        private bool _allowAnalytics;

        /// <summary>
        /// The one instance the app uses, created on first use from the preferences stored then.
        /// </summary>
        public static Settings Current => _current ?? (_current = new Settings());

        public DateTime ShowOnboardingUntil { get; set; }

        public bool IsBluetooth { get; set; }

        public bool HasHardwareOutput { get; set; }

        public int MessagesLatency { get; set; }

        public int ProducerNoteDelay { get; set; }

        public float Volume { get; set; }

        /// <summary>
        /// The account and analytics settings are not loaded by the constructor; they raise
        /// PropertyChanged on a real change, which the app broadcasts.
        /// </summary>
        public string ClientKey
        {
            get => _clientKey;
            set => SetProperty(ref _clientKey, value);
        }

        public bool SaveClientKey
        {
            get => _saveClientKey;
            set => SetProperty(ref _saveClientKey, value);
        }

        public string ClientSecret
        {
            get => _clientSecret;
            set => SetProperty(ref _clientSecret, value);
        }

        public bool SaveClientSecret
        {
            get => _saveClientSecret;
            set => SetProperty(ref _saveClientSecret, value);
        }

        public bool AllowAnalytics
        {
            get => _allowAnalytics;
            set => SetProperty(ref _allowAnalytics, value);
        }

        /// <summary>
        /// Setters call this with only the field and value, so CallerMemberName fills propertyName,
        /// e.g. "ClientKey" from the ClientKey setter, and the lambda carries that name to
        /// OnPropertyChanged. Passing an explicit name would change which property the bindings are
        /// told about.
        /// </summary>
        bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action<T, T> onChanged = null) => Bindable.SetProperty(ref field, value, () => OnPropertyChanged(propertyName), onChanged);
    }
}
