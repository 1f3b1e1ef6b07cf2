/*
 * Settings-screen view model that mirrors values from ISettings and IMidiController into its own
 * bindable properties and turns UI actions into commands. Changes raised by either source go
 * through OnSourcePropertyChanged, which copies the selected bank and the MIDI input and output
 * devices. Commands write settings directly, send MessagingCenter requests for file import and
 * firmware pages, or start purchases through a price helper that loads prices on demand. A media
 * player's FileRemoved message clears the last track and author.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Autofac;

using GalaSoft.MvvmLight.Messaging;

using PianoApp.Helpers;
using PianoApp.Models.Bluetooth;
using PianoApp.Models.OSMD;
using PianoApp.Services;

using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel(ISettings settings, IMidiController midiController)
        {
            _settings = settings;
            _midiController = midiController;

            // Both sources feed one handler that filters by property name, so the two mirrors stay
            // in step with outside changes.
            _settings.PropertyChanged += this.OnSourcePropertyChanged;

            _midiController.PropertyChanged += this.OnSourcePropertyChanged;

            HideOnboardingCommand = new Command(parameter =>
            {
                // The parameter must be a string of whole seconds; null, a non-string or
                // non-numeric text makes this throw. Example: "3600" sets ShowOnboardingUntil one
                // hour from now.
                var period = int.Parse((string)parameter);
                _settings.ShowOnboardingUntil = DateTime.Now.AddSeconds(period);

                // Clears the bound flag at once instead of waiting for a change notification from
                // the settings.
                SetProperty(ref _showOnboarding, false, nameof(ShowOnboarding));
            });

            // Runs on each FileRemoved message from any MediaPlayerViewModel, with this view model
            // as the subscriber key.
            MessagingCenter.Subscribe<MediaPlayerViewModel>(this, PlayerMessages.FileRemoved, (sender) =>
            {
                _settings.LastTrack = string.Empty;
                _settings.LastAuthor = string.Empty;
            });

            ImportFileCommand = new Command(parameter =>
            {
                // The command parameter goes out unchanged as the message argument, and the
                // receiver decides how to open it.
                MessagingCenter.Send(this, ApplicationMessages.FileOpenRequest, parameter);
            });

            ImportFilesCommand = new Command(parameter =>
            {
                MessagingCenter.Send(this, ApplicationMessages.FilesOpenRequest, parameter);
            });

            BuyProCommand = new Command(this.OnBuyProClicked);
            BuyProMidiCommand = new Command(this.OnBuyProMidiClicked);
            FirmwareUpdateCommand = new Command(this.OnFirmwareUpdateClicked);
            FirmwareDownloadCommand = new Command(this.OnFirmwareDownloadClicked);
        }

        /// <summary>
        /// This and the following boolean and enum properties have only setters, and each stores
        /// its value through SetProperty under its own property name.
        /// </summary>
        public bool IsMusicDeskVisible
        {
            set => SetProperty(ref _isMusicDeskVisible, value, nameof(IsMusicDeskVisible));
        }

        public bool IsChairVisible
        {
            set => SetProperty(ref _isChairVisible, value, nameof(IsChairVisible));
        }

        public bool HasColoredKeys
        {
            set => SetProperty(ref _hasColoredKeys, value, nameof(HasColoredKeys));
        }

        public bool HasFixedFramerate
        {
            set => SetProperty(ref _hasFixedFramerate, value, nameof(HasFixedFramerate));
        }

        public bool IsSustainEnabled
        {
            set => SetProperty(ref _isSustainEnabled, value, nameof(IsSustainEnabled));
        }

        public bool IsLightingEnabled
        {
            set => SetProperty(ref _isLightingEnabled, value, nameof(IsLightingEnabled));
        }

        public bool IsVisualizationEnabled
        {
            set => SetProperty(ref _isVisualizationEnabled, value, nameof(IsVisualizationEnabled));
        }

        public bool IsMidiOutputEnabled
        {
            set => SetProperty(ref _isMidiOutputEnabled, value, nameof(IsMidiOutputEnabled));
        }

        public bool IsAutoScrollEnabled
        {
            set => SetProperty(ref _isAutoScrollEnabled, value, nameof(IsAutoScrollEnabled));
        }

        public bool IsCursorVisible
        {
            set => SetProperty(ref _isCursorVisible, value, nameof(IsCursorVisible));
        }

        public bool IsCursorTextVisible
        {
            set => SetProperty(ref _isCursorTextVisible, value, nameof(IsCursorTextVisible));
        }

        public bool IsDebugMode
        {
            set => SetProperty(ref _isDebugMode, value, nameof(IsDebugMode));
        }

        public bool IsPianoMode
        {
            set => SetProperty(ref _isPianoMode, value, nameof(IsPianoMode));
        }

        public ReverbPreset ReverbMode
        {
            set => SetProperty(ref _reverbMode, value, nameof(ReverbMode));
        }

        public NotationFormat Notation
        {
            set => SetProperty(ref _notation, value, nameof(Notation));
        }

        public bool IsBleViewVisible
        {
            set => SetProperty(ref _isBleViewVisible, value, nameof(IsBleViewVisible));
        }

        /// <summary>
        /// Also refreshed from the MIDI controller in OnSourcePropertyChanged, so the shown device
        /// follows changes made elsewhere.
        /// </summary>
        public string SelectedInputDevice
        {
            get => _selectedInputDevice;
            set => SetProperty(ref _selectedInputDevice, value, nameof(SelectedInputDevice));
        }

        public string SelectedOutputDevice
        {
            get => _selectedOutputDevice;
            set => SetProperty(ref _selectedOutputDevice, value, nameof(SelectedOutputDevice));
        }

        public int? SelectedLightIndex
        {
            // Hands SetProperty OnSelectedLightIndexChanged as a callback that receives the old
            // and new index.
            set => SetProperty(ref _selectedLightIndex, value, nameof(SelectedLightIndex), this.OnSelectedLightIndexChanged);
        }

        private void OnSelectedLightIndexChanged(int? oldValue, int? newValue)
        {
            // When the previous index was null, light control is left as it is; with any earlier
            // non-null index, LightsControlEnabled is turned off.
            if (oldValue == null)
                return;

            _midiController.LightsControlEnabled = false;
        }

        public string SelectedBank
        {
            get => _selectedBank;
            set => SetProperty(ref _selectedBank, value, nameof(SelectedBank));
        }

        /// <summary>
        /// The change handler refuses null: when MidiSettings is set to null, the old value is
        /// written back through the MidiSettings property.
        /// </summary>
        static SettingsViewModel()
        {
            MidiSettingsProperty = BindableProperty.Create(nameof(MidiSettings),
                typeof(MidiSettings), typeof(SettingsViewModel), propertyChanged: (obj, oldValue, newValue) =>
                {
                    if (newValue == null)
                    {
                        (obj as SettingsViewModel).MidiSettings = (MidiSettings)oldValue;
                    }
                });
        }

        private void OnSourcePropertyChanged(object s, PropertyChangedEventArgs e)
        {
            // The checks are independent and other property names are ignored; each value is read
            // from its source, because the event carries only the name.
            if (e.PropertyName == nameof(ISettings.SelectedBank))
            {
                SetProperty(ref _selectedBank, _settings.SelectedBank, nameof(SelectedBank));
            }

            if (e.PropertyName == nameof(IMidiController.SelectedInputDevice))
            {
                SetProperty(ref _selectedInputDevice, _midiController.SelectedInputDevice, nameof(SelectedInputDevice));
            }

            if (e.PropertyName == nameof(IMidiController.SelectedOutputDevice))
            {
                SetProperty(ref _selectedOutputDevice, _midiController.SelectedOutputDevice, nameof(SelectedOutputDevice));
            }
        }

        private async void OnBuyProClicked(object c)
        {
            // Prices load lazily on the first purchase attempt. If the Pro price is still unknown
            // after loading, the purchase is dropped without notice.
            if (_priceHelper.ProPrice == null)
                await _priceHelper.InitializePrices();

            if (_priceHelper.ProPrice == null)
            {
                return;
            }

            // Reached only when a Pro price is known.
            _priceHelper.BuyProProduct();
        }

        private async void OnBuyProMidiClicked(object c)
        {
            // The same load-then-check as the Pro purchase, keyed on the Pro MIDI price.
            if (_priceHelper.ProMidiPrice == null)
                await _priceHelper.InitializePrices();

            if (_priceHelper.ProMidiPrice == null)
            {
                return;
            }

            _priceHelper.BuyProMidi();
        }

        private void OnFirmwareUpdateClicked(object parameter)
        {
            // The message carries no argument; the subscriber to this request decides what to
            // open.
            MessagingCenter.Send(this, ApplicationMessages.FirmwareUpdateOpenRequest);
        }

        private void OnFirmwareDownloadClicked(object parameter)
        {
            MessagingCenter.Send(this, ApplicationMessages.FirmwareDownloadRequest);
        }

        /// <summary>
        /// Marks the page as shown, and the disappearing handler below clears the flag.
        /// </summary>
        private void OnPageAppearing(object s, EventArgs e)
        {
            IsAppearing = true;
        }

        private void OnPageDisappearing(object s, EventArgs e)
        {
            IsAppearing = false;
        }
    }
}
