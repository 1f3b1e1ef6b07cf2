// Stand-in for Commons.Music.Midi MidiMusic, its tracks and messages: a Standard MIDI File read through NAudio.Midi.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Commons.Music.Midi
{
    public class MidiMusic
    {
        const int DefaultTempo = 500000;

        MidiMusic(int deltaTimeSpec)
        {
            DeltaTimeSpec = deltaTimeSpec;
        }

        public IList<MidiTrack> Tracks { get; } = new List<MidiTrack>();

        /// <summary>
        /// Ticks per quarter note, from the file header.
        /// </summary>
        public int DeltaTimeSpec { get; }

        /// <summary>
        /// Reads a Standard MIDI File from the stream's position. Each message's DeltaTime is the
        /// milliseconds since the previous message of its track, with the file's tempo changes
        /// applied. Throws FormatException or EndOfStreamException when the stream is not one.
        /// </summary>
        public static MidiMusic Read(Stream stream)
        {
            // NAudio closes the stream it reads, so it reads a copy.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            var file = new NAudio.Midi.MidiFile(copy, false);

            var tempos = file.Events.SelectMany(t => t).OfType<NAudio.Midi.TempoEvent>().OrderBy(e => e.AbsoluteTime).ToList();
            var music = new MidiMusic(file.DeltaTicksPerQuarterNote);
            for (int number = 0; number < file.Tracks; number++)
            {
                var track = new MidiTrack(number);
                int lastMilliseconds = 0;
                foreach (var e in file.Events[number])
                {
                    int milliseconds = ToMilliseconds(e.AbsoluteTime, tempos, file.DeltaTicksPerQuarterNote);
                    track.Add(new MidiMessage(milliseconds - lastMilliseconds, ToEvent(e, number)));
                    lastMilliseconds = milliseconds;
                }
                music.Tracks.Add(track);
            }
            return music;
        }

        static int ToMilliseconds(long ticks, List<NAudio.Midi.TempoEvent> tempos, int ticksPerQuarter)
        {
            double microseconds = 0;
            long from = 0;
            int tempo = DefaultTempo;
            foreach (var change in tempos.TakeWhile(t => t.AbsoluteTime < ticks))
            {
                microseconds += (double)(change.AbsoluteTime - from) * tempo / ticksPerQuarter;
                from = change.AbsoluteTime;
                tempo = change.MicrosecondsPerQuarterNote;
            }
            microseconds += (double)(ticks - from) * tempo / ticksPerQuarter;
            return (int)Math.Round(microseconds / 1000);
        }

        static MidiEvent ToEvent(NAudio.Midi.MidiEvent e, int track)
        {
            MidiEvent result;
            if (e is NAudio.Midi.MetaEvent meta)
            {
                var data = meta is NAudio.Midi.TempoEvent tempo
                    ? new[] { (byte)(tempo.MicrosecondsPerQuarterNote >> 16), (byte)(tempo.MicrosecondsPerQuarterNote >> 8), (byte)tempo.MicrosecondsPerQuarterNote }
                    : null;
                result = new MidiEvent(0xFF, (byte)meta.MetaEventType, 0, data, 0, data?.Length ?? 0);
            }
            else
            {
                int message = e.GetAsShortMessage();
                result = new MidiEvent((byte)message, (byte)(message >> 8), (byte)(message >> 16), null, 0, 0);
            }
            result.Track = track;
            return result;
        }
    }

    public class MidiTrack
    {
        internal MidiTrack(int number)
        {
            Number = number;
        }

        public int Number { get; }

        public IList<MidiMessage> Messages { get; } = new List<MidiMessage>();

        internal void Add(MidiMessage message)
        {
            if (Messages.Count > 0)
                Messages[Messages.Count - 1].Next = message;
            Messages.Add(message);
        }
    }

    public class MidiMessage
    {
        internal MidiMessage(int deltaTime, MidiEvent evt)
        {
            DeltaTime = deltaTime;
            Event = evt;
        }

        /// <summary>
        /// Milliseconds: since the previous message of the track, or since the start once
        /// DeltaTimeSpec.ConvertDeltaTimesToAbsoluteTimes has run over the track.
        /// </summary>
        public int DeltaTime { get; internal set; }

        public MidiEvent Event { get; }

        internal MidiMessage Next { get; set; }

        /// <summary>
        /// The following message of the same track, or null after the last one.
        /// </summary>
        public MidiMessage GetNext() => Next;
    }
}
