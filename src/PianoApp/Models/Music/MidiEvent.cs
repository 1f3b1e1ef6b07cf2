namespace PianoApp.Models.Music
{
    /// <summary>
    /// One recorded event of the music sheet: a key, pedal or note-off with its tick.
    /// </summary>
    public class MidiEvent
    {
        public byte Event;
        public byte Note;
        public byte Sound;
        public byte Touch;
        public int Tick;
        public double NoteOffTick;
        public int CursorDescription;
        public byte TimeFormat;
    }
}
