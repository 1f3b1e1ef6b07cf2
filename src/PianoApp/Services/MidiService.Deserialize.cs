namespace PianoApp.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    using Commons.Music.Midi;

    using PianoApp.Models;

    public partial class MidiService
    {
        /// <summary>
        /// One MidiNote per note of every track, in time order: Time and Length in milliseconds,
        /// Volume the note-on velocity. A note-on with velocity 0 ends a note like a note-off.
        /// Null when the stream is not a MIDI file.
        /// </summary>
        async Task<IReadOnlyList<MidiNote>> DeserializeNotes(Stream stream)
        {
            var music = await DeserializeMidi(stream);
            if (music == null)
                return null;

            var notes = new List<MidiNote>();
            var sounding = new Dictionary<(int, int, int), int>();
            foreach (var msg in DeltaTimeSpec.ConvertDeltaTimesToAbsoluteTimes(music.Tracks))
            {
                var ev = msg.Event;
                int kind = ev.StatusByte & 0xF0, channel = ev.StatusByte & 0x0F;
                var key = (ev.Track, channel, (int)ev.Msb);
                if (kind == 0x90 && ev.Lsb > 0)
                {
                    sounding[key] = notes.Count;
                    notes.Add(new MidiNote { Time = msg.DeltaTime, Note = ev.Msb, Volume = ev.Lsb, Channel = (byte)channel, Track = (byte)ev.Track });
                }
                else if ((kind == 0x80 || kind == 0x90) && sounding.Remove(key, out int index))
                {
                    var note = notes[index];
                    note.Length = (short)(msg.DeltaTime - note.Time);
                    notes[index] = note;
                }
            }
            return notes;
        }

        /// <summary>
        /// Reads the stream from its position and puts the position back, so the same stream can
        /// be read again. Null when the stream is not a MIDI file.
        /// </summary>
        Task<MidiMusic> DeserializeMidi(Stream stream)
        {
            var start = stream.Position;
            try
            {
                return Task.FromResult(MidiMusic.Read(stream));
            }
            catch (Exception ex) when (ex is FormatException || ex is EndOfStreamException)
            {
                return Task.FromResult<MidiMusic>(null);
            }
            finally
            {
                stream.Position = start;
            }
        }
    }
}
