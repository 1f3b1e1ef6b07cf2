/*
 * Turns cursor descriptions from the sheet's web view into recorded MIDI events, and passes MIDI
 * from a connected device on to the on-screen keyboard. UpdateCursorDescription appends to
 * Record.Events, carrying keyEvent and nextTicksForward from one call to the next: a call whose
 * note is not a dot builds keyEvent, and a later dot call fills it in and adds it. The constructor
 * subscribes OnMidiEventFromDeviceReceived, which splits messages into key presses, key releases
 * and pedal changes; those reach midiOutputDevice only while IsKeyboardVisible is set.
 * OnCursorChanged follows the Player cursor, raises CursorIndexChanged and, in learn mode, starts
 * polling the pressed notes.
 */
using Autofac;
using GalaSoft.MvvmLight;
using Newtonsoft.Json.Linq;
using PianoApp.Models.Music;
using PianoApp.Models.OSMD;
using PianoApp.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Track = PianoApp.Models.Track;

namespace PianoApp.ViewModels
{
    public partial class MusicSheetViewModel : BaseViewModel
    {
        /// <summary>
        /// Tick offset worked out at the end of each UpdateCursorDescription call and used as the
        /// Tick of the events built by the next call.
        /// </summary>
        int nextTicksForward;

        /// <summary>
        /// Note event built by a non-dot cursor description and kept so that a later dot
        /// description can complete it and add it to Record.
        /// </summary>
        MidiEvent keyEvent;
        public MusicSheetViewModel (IPianoGame pianoGame, IAudioEngine audioEngine, IMidiController midiController, IMidiRecorder midiRecorder, ISettings settings)
            : base (pianoGame, audioEngine, midiController, midiRecorder, settings)
        {
            OnPropertyChanged ();
            // From here on every device message goes through OnMidiEventFromDeviceReceived.
            MidiController.MidiEventReceived += OnMidiEventFromDeviceReceived;
        }

        /// <summary>
        /// Parses one JSON cursor description and appends events to Record.Events. The
        /// graphicalNote.isDot flag picks the branch: a dot lengthens the pending keyEvent and adds
        /// it, while any other note starts a new keyEvent. Pedal and note-off events follow, and
        /// the method finishes by setting nextTicksForward for the next call.
        /// </summary>
        public void UpdateCursorDescription (string json)
        {
            var jsonData = JToken.Parse (json);
            var graph = (JObject) jsonData["graphicalNote"];
            if (graph["isDot"].Value<bool> ()) {
                var len = jsonData["length"]?.Value<byte> () ?? 0;
                var sound = jsonData["sound"]?.Value<byte> () ?? 0;
                var touch = jsonData["touch"]?.Value<byte> () ?? 0;

                // Adds length over Divisions, falling back to 240 when Divisions is 0; e.g. length
                // 120 with 480 divisions adds 0.25.
                CursorDescription.NoteOffTick +=
                    len / (MusicSheet.MetaInfo.Divisions == 0 ? 240.0 : MusicSheet.MetaInfo.Divisions);
                keyEvent.Sound = sound;
                keyEvent.Touch = touch;
                // A sound of 255 leaves Tick where it is; any other sound moves it on by the
                // offset from the previous call.
                keyEvent.Tick += sound == byte.MaxValue ? 0 : nextTicksForward;
                keyEvent.NoteOffTick = CursorDescription.NoteOffTick;
                keyEvent.CursorDescription = CursorDescription.Index;
                // The property pattern matches only a non-null keyEvent, and only then is the
                // event recorded.
                if (keyEvent is {CursorDescription:var cursorDescription})
                Record.Events.Add (keyEvent);
            } else {
                int sound = jsonData["sound"].Value<byte> ();
                // Unlike the dot branch, the note-off tick is replaced here rather than extended.
                CursorDescription.NoteOffTick = jsonData["noteOff"].Value<int> ();
                // CursorDescription is -1 until a dot description assigns the cursor index.
                keyEvent = new () {
                    Event = 0,
                    Sound = (byte) sound,
                    Touch = jsonData["touch"].Value<byte> (),
                    Tick = nextTicksForward,
                    NoteOffTick = CursorDescription.NoteOffTick,
                    CursorDescription = -1,
                    TimeFormat = 0,
                };
            }

            // The byte is read as signed, so 255 wraps to -1 and means no sustain change; every
            // other value, 128 to 254 included, is recorded.
            if ((sbyte) jsonData["sustain"].Value<byte> () != -1) {
                Record.Events.Add (new () {
                    Event = (byte) TouchOnOffCodes.ControlChange,
                    Note = (byte) TouchOnOffCodes.SustainOn,
                    Touch = jsonData["sustain"].Value<byte> (),
                    CursorDescription = -1,
                    Sound = byte.MaxValue,
                    Tick = nextTicksForward,
                    NoteOffTick = 0,
                    TimeFormat = 0,
                });
            }

            // Same test as sustain: only 255 (-1 as sbyte) skips the soft pedal event.
            if ((sbyte) jsonData["softpedal"].Value<byte> () != -1) {
                Record.Events.Add (new () {
                    Event = (byte) TouchOnOffCodes.ControlChange,
                    Note = (byte) TouchOnOffCodes.SoftpedalOn,
                    Touch = jsonData["softpedal"].Value<byte> (),
                    CursorDescription = -1,
                    Sound = byte.MaxValue,
                    Tick = nextTicksForward,
                    NoteOffTick = 0,
                    TimeFormat = 0,
                });
            }

            // This test is stricter than the two above: any byte from 128 to 255 is negative as
            // sbyte, so only 0 to 127 records a sostenuto event.
            if ((sbyte) jsonData["sostenuto"].Value<byte> () >= 0) {
                Record.Events.Add (new () {
                    Event = (byte) TouchOnOffCodes.ControlChange,
                    Note = (byte) TouchOnOffCodes.SostenutoOn,
                    Touch = jsonData["sostenuto"].Value<byte> (),
                    CursorDescription = -1,
                    Sound = byte.MaxValue,
                    Tick = nextTicksForward,
                    NoteOffTick = 0,
                    TimeFormat = 0,
                });
            }

            var noteOff = jsonData["noteOff"].Value<byte> ();
            var velocity = jsonData["velocity"].Value<byte> ();
            // The same noteOff field is read twice, as a byte for the note number and as a short
            // for the delay multiplier.
            var sleep = jsonData["noteOff"].Value<short> ();
            // A note-off event is recorded only when both the note and the velocity are nonzero.
            if (noteOff != 0 && velocity != 0) {
                Record.Events.Add (new () {
                    Event = (byte) TouchOnOffCodes.NoteOff,
                    Note = noteOff,
                    Touch = velocity,
                    CursorDescription = -1,
                    Sound = byte.MaxValue,
                    Tick = nextTicksForward,
                    NoteOffTick = 0,
                    TimeFormat = 0,
                });
            }

            // Integer arithmetic throughout, and CurrentTempo must not be 0 or the division
            // throws; e.g. tempo 120 and sleep 2 give 60000/120 = 500, 500/3 = 166, 166*2 = 332.
            nextTicksForward = 60 * 1000 / CurrentTempo / 3 * sleep;
            CursorDescription.NoteOnTick = nextTicksForward;
        }
        void OnMidiEventFromDeviceReceived (object sender, MidiEventReceivedEventArgs e)
        {
            var ev = e.MidiMessage;
            // Bytes 0 to 2 are read, so every message must be at least three bytes long.
            var data1 = (uint) ev[0];
            var data2 = (uint) ev[1];
            var data3 = (uint) ev[2];

            // Dividing the status byte by 16 keeps its upper four bits and drops the channel; e.g.
            // 0x93/16 = 9.
            if ((data1 / 16) == (uint) TouchOnOffCodes.NoteOn || (data1 / 16) == (uint) TouchOnOffCodes.NoteOff) {
                switch (e.MidiMessage[0]/16) {
                    case (int) TouchOnOffCodes.NoteOn:
                        PressKey (e.MidiMessage[1], e.MidiMessage[2]);
                        break;
                    case (int) TouchOnOffCodes.NoteOff:
                        // While a highlight range is set and the cursor lies within its Item4
                        // indices, recorded cursor events are lit again before the release goes
                        // ahead.
                        if (HighlightRange is {Start:var start,End:var end}) {
                            var startIndex = start.Item4;
                            var endIndex = end.Item4;

                            if (CursorDescription.Index >= startIndex &&
                                CursorDescription.Index <= endIndex) {
                                // Only events tied to a cursor (CursorDescription 0 or more) that
                                // start at or before the current Tick, or have already ended
                                // before it, are taken.
                                var cursorEvents = Record.Events
                                    .Where (m => 0 <= m.CursorDescription
                                        && (m.Tick <= Tick || m.NoteOffTick < Tick));

                                var releasedEvent = cursorEvents.Take (0)
                                     .FirstOrDefault (m => m.Note == ev[1]);
                                foreach (var cursorEvent in cursorEvents.Where (m => m.CursorDescription != -1))
                                    LightKey (cursorEvent.Note,cursorEvent.CursorDescription);


                                // A matching released event ends handling here, so the key is not
                                // released.
                                if (releasedEvent is {CursorDescription:var cursorDescription}) {
                                    return;
                                }
                            }
                        }

                        ReleaseKey (ev[1]);
                        break;
                }
            } else {
                switch (data1 / 16) {
                    case (int) TouchOnOffCodes.ControlChange:
                        // For control change messages, data2 is the controller number and data3 is
                        // its value.
                        switch (data2) {
                            case (int) TouchOnOffCodes.SustainOn:
                                // Any nonzero value counts as pedal down, which the byte overload
                                // turns into 127.
                                Sustain (data3 != 0);
                                break;
                            default:
                                switch (data2) {
                                    case (byte) TouchOnOffCodes.SoftpedalOn:
                                        Softpedal ((byte) data3);
                                        break;
                                    case (int) TouchOnOffCodes.SostenutoOn:
                                        Sostenuto ((byte) data3);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public event EventHandler StateChanged;
        public event EventHandler PageLoaded;
        public event EventHandler SheetLoaded;
        public event EventHandler SheetError;
        public event EventHandler Canceled;
        public event CursorIndexChangedEventHandler CursorIndexChanged;

        Command previousPart;
        /// <summary>
        /// Raises a change notification only when a different command is assigned.
        /// </summary>
        public Command PreviousPart {
            get => previousPart;
            private set {
                if (previousPart != value) {
                    var oldValue = previousPart;
                    previousPart = value;
                    OnPreviousPartChanged (oldValue, value);
                }
            }
        }

        void OnPreviousPartChanged (Command oldValue, Command newValue)
        {
            OnPropertyChanged (nameof (PreviousPart));
        }

        Command nextPart;
        public Command NextPart {
            get => nextPart;
            set {
                if (nextPart != value) {
                    var oldValue = nextPart;
                    nextPart = value;
                    OnNextPartChanged (oldValue, value);
                }
            }
        }

        void OnNextPartChanged (Command oldValue, Command newValue)
        {
            OnPropertyChanged (nameof (NextPart));
        }

        public MusicXmlPlayer Player { get; private set; }
        public OSMDMusicSheet MusicSheet { get; private set; }
        public Models.Track Track { get; private set; }

        bool isCursorTextVisible;
        public bool IsCursorTextVisible {
            get { return isCursorTextVisible; }
            set {
                isCursorTextVisible = value;
                OnPropertyChanged ();
            }
        }

        string formattedRightHandNotes;
        /// <summary>
        /// Unlike the part commands, notifies on every assignment, even an equal string.
        /// </summary>
        public string FormattedRightHandNotes {
            get { return formattedRightHandNotes; }
            set {
                var oldValue = formattedRightHandNotes;
                formattedRightHandNotes = value;
                OnFormattedRightHandNotesChanged (oldValue, value);
            }
        }

        void OnFormattedRightHandNotesChanged (String oldValue, String newValue)
        {
            OnPropertyChanged (nameof (FormattedRightHandNotes));
        }

        string formattedLeftHandNotes;
        public string FormattedLeftHandNotes {
            get { return formattedLeftHandNotes; }
            set {
                var oldValue = formattedLeftHandNotes;
                formattedLeftHandNotes = value;
                OnFormattedLeftHandNotesChanged (oldValue, value);
            }
        }

        void OnFormattedLeftHandNotesChanged (String oldValue, String newValue)
        {
            OnPropertyChanged (nameof (FormattedLeftHandNotes));
        }

        int[] CursorNotes { get; set; }

        /// <summary>
        /// learnModeRelay.Accept runs only when SetProperty reports that the value changed.
        /// </summary>
        public bool IsLearnMode {
            get { return isLearnMode; }
            set {
                if (SetProperty (ref isLearnMode, value))
                    learnModeRelay.Accept ();
            }
        }
        public HtmlWebViewSource Source { get; private set; }
        public bool IsLoading { get; set; }
        public bool IsPageLoaded { get; set; }
        public bool IsSheetLoaded { get; set; }
        public int CurrentTempo { get; set; }
        /// <summary>
        /// -1 until the first cursor change, so the first Player cursor, 0 included, always counts
        /// as a change.
        /// </summary>
        public int CursorIndex { get; set; } = -1;
        public Func<string, Task<string>> EvaluateJavascriptAsync { get; set; }
        public bool IsKeyboardVisible { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }

        bool hasMultipleParts;
        public bool HasMultipleParts {
            get => hasMultipleParts;
            private set {
                if (hasMultipleParts != value) {
                    var oldValue = hasMultipleParts;
                    hasMultipleParts = value;
                    OnHasMultiplePartsChanged (oldValue, value);
                }
            }
        }

        void OnHasMultiplePartsChanged (Boolean oldValue, Boolean newValue)
        {
            OnPropertyChanged (nameof (HasMultipleParts));
        }
        public int PartNumber { get; set; }

        int partCount;
        public int PartCount {
            get => partCount;
            private set {
                if (partCount != value) {
                    var oldValue = partCount;
                    partCount = value;
                    OnPartCountChanged (oldValue, value);
                }
            }
        }

        void OnPartCountChanged (int oldValue, int newValue)
        {
            OnPropertyChanged (nameof (PartCount));
        }

        void CalculateDynamics ()
        {
            bool accel = false;
            bool rall = false;
            // Scans the dynamic instructions whose dynamic is 'other' and sets accel or rall from
            // their exact text 'accel.' or 'rall.'.
            foreach (var item in MusicSheet.Instructions.Cast<OSMDInstruction> ().Where (m => m.Type == InstructionType.DynamicDynamics)) {
                if (item.NoteDynamic == DynamicEnum.other) {
                    if (item.Text == "accel.") {
                        accel = true;
                    } else if (item.Text == "rall.") {
                        rall = true;
                    }
                }
            }
            // When both markings are present, rall wins and accel is cleared.
            accel &= !rall;
        }
        void TransformCursors ()
        {
            // Stores the cursor timestamps sorted in ascending order, without the cursors
            // themselves.
            MusicSheet.NormalizedTimeStamps = MusicSheet.Cursors.OrderBy (c => c.NormalizedTimeStamp).Select (c => c.NormalizedTimeStamp).ToArray ();
        }
        void OnViewModelPropertyChanged (object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName) {
                case nameof (IsKeyboardVisible):
                    break;

            }
        }

        void RaiseCanceled ()
        {
            Canceled?.Invoke (this, EventArgs.Empty);
        }

        // Public methods

        public void OnNavigating (WebNavigatingEventArgs e)
        {
            // Accepts navigation to the base URL or to a systems.html page, and only when a query
            // string is present.
            if ((e.Url == Source.BaseUrl || e.Url.EndsWith ("systems.html")) && e.Url.Contains ("?")) {
                int queryIndex = e.Url.IndexOf ('?');

                // Everything after '?' must parse as a whole integer; e.g. 'systems.html?2' with
                // PartCount 3 sets PartNumber to 2, and a value of PartCount or above is ignored.
                if (int.TryParse (e.Url.Substring (queryIndex + 1), out int part) && part < PartCount)
                    PartNumber = part;
            }
        }

        void LightKey (int keyNumber, int trackIndex)
        {

            // Convert.ToByte(true) is 1, which marks the key as lit in the web view.
            SendKeyTouchToWebView ((byte) keyNumber, Convert.ToByte (true));

            // The player is also given the track index, so it knows which track the lit key
            // belongs to.
            Player.LightKey (trackIndex, keyNumber);
        }
        void UnlightKey (int keyNumber)
        {

            // Sends 0 to the web view for an unlit key.
            SendKeyTouchToWebView ((byte) keyNumber, Convert.ToByte (false));

            Player.UnlightKey (keyNumber);
        }
        void PressKey (int keyNumber, byte velocity)
        {
            // The velocity is stored even when the keyboard is hidden, so pressedKeys always
            // tracks the device's state.
            pressedKeys[keyNumber] = velocity;

            if (!IsKeyboardVisible)
                return;

            // The key-down goes to the output device only while the keyboard is visible.
            midiOutputDevice.Send ((byte) VKeyEvents.Down, (byte) keyNumber, velocity);
        }
        void ReleaseKey (int keyNumber)
        {
            // Removing a key that was never pressed does nothing.
            pressedKeys.Remove (keyNumber);

            if (!IsKeyboardVisible)
                return;

            midiOutputDevice.Send ((byte) VKeyEvents.Up, (byte) keyNumber, 0);
        }
        void Sustain (bool down)
        {
            Sustain ((byte) (down ? 127 : 0));
        }
        void Sustain (byte value)
        {
            // The raw value is stored and sent only when it differs from the last one; the output
            // is reduced to on or off at 64, e.g. 80 sends 127 and 30 sends 0.
            if (sustain != value) {
                sustain = value;
                if (IsKeyboardVisible)
                    midiOutputDevice.Send ((byte) VKeyEvents.DamperPedal, 0, (byte) (sustain < 64 ? 0 : 127));
            }
        }

        void Softpedal (byte value)
        {
            // Same change check and 64 threshold as sustain.
            if (softPedal != value) {
                softPedal = value;
                if (IsKeyboardVisible)
                    midiOutputDevice.Send ((byte) VKeyEvents.SoftPedal, 0, (byte) (softPedal < 64 ? 0 : 127));
            }
        }
        void Sostenuto (byte value)
        {
            // Same change check and 64 threshold as sustain.
            if (sostenuto != value) {
                sostenuto = value;
                if (IsKeyboardVisible)
                    midiOutputDevice.Send ((byte) VKeyEvents.SostenutoPedal, 0, (byte) (sostenuto < 64 ? 0 : 127));
            }
        }

        async void CheckPressedNotesAsync ()
        {
            // Runs only in learn mode when the current cursor has at least one note.
            if (IsLearnMode && (CursorDescription?.Notes.Any () ?? false)) {
                var isOn = CursorDescription.Notes.Intersect (isOnKeys).Any ();
                if (!isOn)
                    isOn = CursorDescription.Notes.Intersect (fiveLineKeys).Any ();

                // While any cursor note is still held in isOnKeys or fiveLineKeys, checks again
                // every 100 ms; the loop ends once no note overlaps or learn mode is turned off.
                if (isOn) {
                    await Task.Delay (100);
                    CheckPressedNotesAsync ();
                }
            }
        }

        void OnCursorChanged (object sender, EventArgs e)
        {
            // A null Player cursor is treated as index 0.
            var cursorIndex = Player.Cursor ?? 0;
            if (cursorIndex != CursorIndex) {
                var oldValue = CursorIndex;
                CursorIndex = cursorIndex;
                // CursorIndexChanged is raised only when the index actually changes, and carries
                // both the old and the new index.
                CursorIndexChanged?.Invoke (this, new CursorIndexChangedEventArgs (oldValue, cursorIndex));
            }

            // Starts the learn-mode check on every cursor event, whether or not the index changed.
            CheckPressedNotesAsync ();
        }
	}
}
