using Commons.Music.Midi;
using System;

namespace PianoApp.Services
{
    /// <summary>
    /// Payload types for MIDI input, one built from a MidiMessage and the other from a MidiEvent.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(MidiMessage message)
        {
        }
    }

    public class MidiEventReceivedEventArgs : EventArgs
    {
        public MidiEventReceivedEventArgs(MidiEvent midiEvent)
        {
        }
    }
}
