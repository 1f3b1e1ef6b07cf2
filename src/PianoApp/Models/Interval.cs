namespace PianoApp.Models
{
    /// <summary>
    /// How a track is drawn: as its MIDI notes, or as chords.
    /// </summary>
    public enum Interval
    {
        MidiTrack,
        ChordTrack
    }
}
