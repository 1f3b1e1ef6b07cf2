/*
 * Stores one MIDI note event in sequential field layout.
 */
namespace PianoApp.Models
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    public struct MidiNote
    {
        const int A0 = 21;

        public int Time;
        public byte Note;
        public byte Volume;
        public byte Channel;
        public short Length;
        public byte Track;

        Guid id;

        public Guid Id { get => id; internal set => id = value; }

        public int KeyNumber => Note - A0;

        public bool IsHalftone
        {
            get
            {
                // Keys count up from A0 (MIDI 21), so steps 1, 4, 6, 9 and 11 are the black keys:
                // note 61 gives 40 % 12 = 4, which is true. Notes below 21 give negative steps and
                // so return false.
                var step = KeyNumber % 12;
                return step == 1 || step == 4 || step == 6 || step == 9 || step == 11;
            }
        }
    }
}
