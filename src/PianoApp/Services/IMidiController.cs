using System;
using System.ComponentModel;

namespace PianoApp.Services
{
    /// <summary>
    /// The MIDI devices: input from the connected sources, notes out to the chosen output.
    /// </summary>
    public interface IMidiController : INotifyPropertyChanged
    {
        event EventHandler SetupChanged;

        event EventHandler<MidiEventReceivedEventArgs> MidiEventReceived;

        int ExternalDeviceCount { get; }

        bool MidiOutputEnabled { set; }

        string InputSource { set; }

        string OutputSource { set; }

        string SelectedInputDevice { get; }

        string SelectedOutputDevice { get; }

        bool LightsControlEnabled { set; }

        void Update();

        void SendNoteOn(byte note, byte velocity);

        void SendNoteOff(byte note);
    }
}
