/*
 * Event arguments for MIDI input and playback messages. MidiEventReceivedEventArgs flattens its
 * source into a byte array: either the status, Msb and Lsb of a library event, or the raw bytes of
 * the first CoreMIDI packet.
 */
using Commons.Music.Midi;
using System;

namespace PianoApp.Services
{
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(MidiMessage message)
        {
        }

        public TimeSpan Position { get; set; }

        public MidiMessage Message { get; set; }
    }

    public class MidiEventReceivedEventArgs : EventArgs
    {
        public MidiEventReceivedEventArgs(MidiEvent midiEvent)
        {
            // This always yields three bytes, in status, Msb, Lsb order.
            MidiMessage = new[] { midiEvent.StatusByte, midiEvent.Msb, midiEvent.Lsb };
        }

        public MidiEventReceivedEventArgs(CoreMidi.MidiPacket[] packets)
        {
            // Only packets[0] is read; an empty array throws IndexOutOfRangeException.
            MidiMessage = packets[0].ByteArray;
        }

        public byte[] MidiMessage { get; }
    }
}
