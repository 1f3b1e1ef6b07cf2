/*
 * Holds app preferences in memory and mirrors each one to Xamarin.Essentials Preferences, using
 * the property name as the key. The constructor reads every key with a per-setting default and
 * assigns it through the property setter. Each setter returns early when the value is unchanged;
 * otherwise it updates its field and writes straight back. Most values go through Serializer in
 * both directions, but the two device names are stored as raw strings. Only SelectedBank raises
 * PropertyChanged.
 */
using GalaSoft.MvvmLight.Helpers;

using PianoApp.Models.OSMD;

using System;
using System.ComponentModel;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace PianoApp.Services
{
    public partial class Settings : BindableObject, ISettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Preferences.Get returns the supplied default when a key is absent. Each default is
        /// serialized the same way as stored values, so one Deserialize call covers both cases.
        /// Because assignment goes through the setters, a loaded value that differs from the field
        /// is written back at once.
        /// </summary>
        public Settings()
        {
            IsSustainEnabled = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsSustainEnabled), Serializer.Serialize(false)));

            IsLightingEnabled = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsLightingEnabled), Serializer.Serialize(false)));

            IsVisualizationEnabled = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsVisualizationEnabled), Serializer.Serialize(false)));

            IsMidiOutputEnabled = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsMidiOutputEnabled), Serializer.Serialize(false)));

            IsMusicDeskVisible = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsMusicDeskVisible), Serializer.Serialize(true)));

            IsChairVisible = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsChairVisible), Serializer.Serialize(false)));

            HasColoredKeys = Serializer.Deserialize<bool>(Preferences.Get(nameof(HasColoredKeys), Serializer.Serialize(false)));

            HasFixedFramerate = Serializer.Deserialize<bool>(Preferences.Get(nameof(HasFixedFramerate), Serializer.Serialize(false)));

            // The device names are read raw, with "Auto" as the default, to match setters that
            // store the raw string. Passing them through Serializer here would break
            // round-tripping.
            SelectedInputDevice = Preferences.Get(nameof(SelectedInputDevice), "Auto");

            SelectedOutputDevice = Preferences.Get(nameof(SelectedOutputDevice), "Auto");

            IsAutoScrollEnabled = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsAutoScrollEnabled), Serializer.Serialize(true)));

            IsCursorVisible = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsCursorVisible), Serializer.Serialize(true)));

            IsCursorTextVisible = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsCursorTextVisible), Serializer.Serialize(false)));

            IsDebugMode = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsDebugMode), Serializer.Serialize(false)));

            IsPianoMode = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsPianoMode), Serializer.Serialize(false)));

            // Enum values go through Serializer like the bools. The defaults are
            // ReverbPreset.Simple and NotationFormat.MusicXML.
            ReverbMode = Serializer.Deserialize<ReverbPreset>(Preferences.Get(nameof(ReverbMode), Serializer.Serialize(ReverbPreset.Simple)));

            Notation = Serializer.Deserialize<NotationFormat>(Preferences.Get(nameof(Notation), Serializer.Serialize(NotationFormat.MusicXML)));

            IsKeyboardVisible = Serializer.Deserialize<bool>(Preferences.Get(nameof(IsKeyboardVisible), Serializer.Serialize(false)));

            // On a launch where the key is absent, the current UTC time becomes the value. Once
            // the setter persists it, later launches read that stored date instead of the clock.
            FirstLaunchDate = Serializer.Deserialize<DateTime>(Preferences.Get(nameof(FirstLaunchDate), Serializer.Serialize(DateTime.UtcNow)));

            LastTrack = Serializer.Deserialize<string>(Preferences.Get(nameof(LastTrack), Serializer.Serialize("")));

            LastAuthor = Serializer.Deserialize<string>(Preferences.Get(nameof(LastAuthor), Serializer.Serialize("")));

            SelectedBank = Serializer.Deserialize<string>(Preferences.Get(nameof(SelectedBank), Serializer.Serialize("Default")));
        }

        /// <summary>
        /// The constructor default is true, unlike most flags here. Like every setter except
        /// SelectedBank's, this one persists but raises no change notification.
        /// </summary>
        public bool IsMusicDeskVisible
        {
            get => _isMusicDeskVisible;
            set
            {
                if (value == _isMusicDeskVisible)
                    return;

                _isMusicDeskVisible = value;
                Preferences.Set(nameof(IsMusicDeskVisible), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false. A same-value assignment skips the Preferences write.
        /// </summary>
        public bool IsChairVisible
        {
            get => _isChairVisible;
            set
            {
                if (value == _isChairVisible)
                    return;

                _isChairVisible = value;
                Preferences.Set(nameof(IsChairVisible), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false. The value is stored as the serialized bool, not as a
        /// raw string.
        /// </summary>
        public bool HasColoredKeys
        {
            get => _hasColoredKeys;
            set
            {
                if (value == _hasColoredKeys)
                    return;

                _hasColoredKeys = value;
                Preferences.Set(nameof(HasColoredKeys), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool HasFixedFramerate
        {
            get => _hasFixedFramerate;
            set
            {
                if (value == _hasFixedFramerate)
                    return;

                _hasFixedFramerate = value;
                Preferences.Set(nameof(HasFixedFramerate), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false, and MediaPlayer reads none of these flags.
        /// </summary>
        public bool IsSustainEnabled
        {
            get => _isSustainEnabled;
            set
            {
                if (value == _isSustainEnabled)
                    return;

                _isSustainEnabled = value;
                Preferences.Set(nameof(IsSustainEnabled), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool IsLightingEnabled
        {
            get => _isLightingEnabled;
            set
            {
                if (value == _isLightingEnabled)
                    return;

                _isLightingEnabled = value;
                Preferences.Set(nameof(IsLightingEnabled), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false. MediaPlayer reads this flag to decide whether to run
        /// the initial count and raise BackPressed.
        /// </summary>
        public bool IsVisualizationEnabled
        {
            get => _isVisualizationEnabled;
            set
            {
                if (value == _isVisualizationEnabled)
                    return;

                _isVisualizationEnabled = value;
                Preferences.Set(nameof(IsVisualizationEnabled), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool IsMidiOutputEnabled
        {
            get => _isMidiOutputEnabled;
            set
            {
                if (value == _isMidiOutputEnabled)
                    return;

                _isMidiOutputEnabled = value;
                Preferences.Set(nameof(IsMidiOutputEnabled), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The value is stored raw and compared with string ==, which is ordinal, so "auto" and
        /// "Auto" count as different values.
        /// </summary>
        public string SelectedInputDevice
        {
            get => _selectedInputDevice;
            set
            {
                if (value == _selectedInputDevice)
                    return;

                _selectedInputDevice = value;
                Preferences.Set(nameof(SelectedInputDevice), value);
            }
        }

        /// <summary>
        /// This is stored raw like the input device, with "Auto" as the constructor default.
        /// </summary>
        public string SelectedOutputDevice
        {
            get => _selectedOutputDevice;
            set
            {
                if (value == _selectedOutputDevice)
                    return;

                _selectedOutputDevice = value;
                Preferences.Set(nameof(SelectedOutputDevice), value);
            }
        }

        /// <summary>
        /// The constructor default is true.
        /// </summary>
        public bool IsAutoScrollEnabled
        {
            get => _isAutoScrollEnabled;
            set
            {
                if (value == _isAutoScrollEnabled)
                    return;

                _isAutoScrollEnabled = value;
                Preferences.Set(nameof(IsAutoScrollEnabled), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is true.
        /// </summary>
        public bool IsCursorVisible
        {
            get => _isCursorVisible;
            set
            {
                if (value == _isCursorVisible)
                    return;

                _isCursorVisible = value;
                Preferences.Set(nameof(IsCursorVisible), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool IsCursorTextVisible
        {
            get => _isCursorTextVisible;
            set
            {
                if (value == _isCursorTextVisible)
                    return;

                _isCursorTextVisible = value;
                Preferences.Set(nameof(IsCursorTextVisible), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false. MediaPlayer uses this flag to suppress the
        /// InitialCounting and BackPressed events.
        /// </summary>
        public bool IsDebugMode
        {
            get => _isDebugMode;
            set
            {
                if (value == _isDebugMode)
                    return;

                _isDebugMode = value;
                Preferences.Set(nameof(IsDebugMode), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool IsPianoMode
        {
            get => _isPianoMode;
            set
            {
                if (value == _isPianoMode)
                    return;

                _isPianoMode = value;
                Preferences.Set(nameof(IsPianoMode), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// Enum equality decides the early return. Other values are serialized before storage.
        /// </summary>
        public ReverbPreset ReverbMode
        {
            get => _reverbMode;
            set
            {
                if (value == _reverbMode)
                    return;

                _reverbMode = value;
                Preferences.Set(nameof(ReverbMode), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is MusicXML.
        /// </summary>
        public NotationFormat Notation
        {
            get => _notation;
            set
            {
                if (value == _notation)
                    return;

                _notation = value;
                Preferences.Set(nameof(Notation), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// The constructor default is false.
        /// </summary>
        public bool IsKeyboardVisible
        {
            get => _isKeyboardVisible;
            set
            {
                if (value == _isKeyboardVisible)
                    return;

                _isKeyboardVisible = value;
                Preferences.Set(nameof(IsKeyboardVisible), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// DateTime.Equals compares ticks only and ignores Kind. A UTC value and a local value with
        /// the same ticks therefore count as equal, and no write happens.
        /// </summary>
        public DateTime FirstLaunchDate
        {
            get => _firstLaunchDate;
            set
            {
                if (value.Equals(_firstLaunchDate))
                    return;

                _firstLaunchDate = value;
                Preferences.Set(nameof(FirstLaunchDate), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// Stored serialized, not raw. Readers must use Serializer.Deserialize, as the constructor
        /// does.
        /// </summary>
        public string LastTrack
        {
            get => _lastTrack;
            set
            {
                if (value == _lastTrack)
                    return;

                _lastTrack = value;
                Preferences.Set(nameof(LastTrack), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// Stored serialized the same way as LastTrack.
        /// </summary>
        public string LastAuthor
        {
            get => _lastAuthor;
            set
            {
                if (value == _lastAuthor)
                    return;

                _lastAuthor = value;
                Preferences.Set(nameof(LastAuthor), Serializer.Serialize(value));
            }
        }

        /// <summary>
        /// This is the only setter that notifies. OnPropertyChanged gets the caller name
        /// "SelectedBank" through BindableObject's CallerMemberName parameter. The constructor
        /// default is "Default".
        /// </summary>
        public string SelectedBank
        {
            get => _selectedBank;
            set
            {
                if (value == _selectedBank)
                    return;

                _selectedBank = value;
                Preferences.Set(nameof(SelectedBank), Serializer.Serialize(value));
                OnPropertyChanged();
            }
        }
    }
}
