/*
 * Holds a list of MidiEvent objects, created empty and never replaced.
 */
namespace PianoApp.Models.Music
{
    using System.Collections.Generic;

    public class Record
    {
        public List<MidiEvent> Events { get; } = new List<MidiEvent>();
    }
}
