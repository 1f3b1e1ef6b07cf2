using System.Collections.Generic;
using PianoApp.Models.Music;
using VirtualKeyboard.Midi;

namespace PianoApp.ViewModels
{
    public partial class MusicSheetViewModel
    {
        readonly Dictionary<int, byte> pressedKeys = new Dictionary<int, byte> ();
        byte sustain;
        byte softPedal;
        byte sostenuto;
        readonly List<int> isOnKeys = new List<int> ();
        readonly List<int> fiveLineKeys = new List<int> ();
        bool isLearnMode;
        readonly LearnModeRelay learnModeRelay = new LearnModeRelay ();
        readonly VirtualKeyboardOutputDevice midiOutputDevice = new VirtualKeyboardOutputDevice ();

        public Record Record { get; } = new Record ();
        public CursorDescription CursorDescription { get; } = new CursorDescription ();
        ((int, int, int, int) Start, (int, int, int, int) End)? HighlightRange { get; set; }
        int Tick { get; set; }

        void SendKeyTouchToWebView (byte keyNumber, byte touch)
        {
            // The web view that shows the sheet is not part of these files.
        }

        /// <summary>
        /// Told of each learn-mode change; nothing in these files listens to it.
        /// </summary>
        class LearnModeRelay
        {
            public void Accept ()
            {
            }
        }
    }
}
