/*
 * Holds a private table of the twelve pitch names from C to B, which spells C♯, F♯ and G♯ with
 * sharps and E♭ and B♭ with flats, plus byte constants.
 */
using Commons.Music.Midi;

namespace PianoApp
{
    public static class NoteExtensions
    {
        private static readonly string[] notes = new string[12]
        {
            "C",
            "C♯",
            "D",
            "E♭",
            "E",
            "F",
            "F♯",
            "G",
            "G♯",
            "A",
            "B♭",
            "B"
        };
        private const byte Offset = 67;
        private const byte C0 = 12;
        private const byte A0 = 21;
    }
}
