/*
 * A mutable record of a cursor index, its note-on and note-off ticks and note numbers.
 */
namespace PianoApp.Models.Music
{
    using System.Collections.Generic;

    public class CursorDescription
    {
        public int Index;
        public int NoteOnTick;
        public double NoteOffTick;
        /// <summary>
        /// Starts as an empty list, so Add works without a null check.
        /// </summary>
        public List<int> Notes = new List<int>();
    }
}
