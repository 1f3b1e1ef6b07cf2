/*
 * Backing state of the settings screen: the ISettings and IMidiController services it works
 * through, a price helper, preference fields and the commands the screen binds to. Most preference
 * fields have the same names and types as Settings' fields; _isBleViewVisible, _selectedLightIndex
 * and _showOnboarding exist only here. MidiSettings is stored as a bindable value through GetValue
 * and SetValue with MidiSettingsProperty.
 */
using GalaSoft.MvvmLight;
using PianoApp.Helpers;
using PianoApp.Models.Bluetooth;
using PianoApp.Models.OSMD;
using PianoApp.Services;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class SettingsViewModel
    {
        private readonly ISettings _settings;
        private readonly IMidiController _midiController;
        /// <summary>
        /// Created with the view model, one PriceHelper per instance.
        /// </summary>
        private readonly PriceHelper _priceHelper = new PriceHelper();

        private bool _isMusicDeskVisible;
        private bool _isChairVisible;
        private bool _hasColoredKeys;
        private bool _hasFixedFramerate;
        private bool _isSustainEnabled;
        private bool _isLightingEnabled;
        private bool _isVisualizationEnabled;
        private bool _isMidiOutputEnabled;
        private bool _isAutoScrollEnabled;
        private bool _isCursorVisible;
        private bool _isCursorTextVisible;
        private bool _isDebugMode;
        private bool _isPianoMode;
        private ReverbPreset _reverbMode;
        private NotationFormat _notation;
        private bool _isBleViewVisible;
        private string _selectedInputDevice;
        private string _selectedOutputDevice;
        private int? _selectedLightIndex;
        private string _selectedBank;

        // The onboarding panel shows until HideOnboardingCommand hides it.
        private bool _showOnboarding = true;

        public static readonly BindableProperty MidiSettingsProperty;

        public MidiSettings MidiSettings
        {
            get => (MidiSettings)GetValue(MidiSettingsProperty);
            set => SetValue(MidiSettingsProperty, value);
        }

        /// <summary>
        /// No setter and no change event of its own: each read returns _showOnboarding as it
        /// stands.
        /// </summary>
        public bool ShowOnboarding => _showOnboarding;

        public bool IsAppearing { get; set; }

        public Command HideOnboardingCommand { get; }

        public Command ImportFileCommand { get; }

        public Command ImportFilesCommand { get; }

        public Command BuyProCommand { get; }

        public Command BuyProMidiCommand { get; }

        public Command FirmwareUpdateCommand { get; }

        public Command FirmwareDownloadCommand { get; }
    }
}
