/*
 * Event arguments for a note starting: its note number, the index of the track it belongs to, and
 * a byte velocity, each stored as given with no range checks.
 */
using System;

namespace PianoApp
{
    public class NoteOnEventArgs : EventArgs
    {
        private int note;
        private int trackIndex;
        private byte velocity;
        public int Note
        {
            get { return this.note; }
            set { this.note = value; }
        }

        public int TrackIndex
        {
            get { return this.trackIndex; }
            set { this.trackIndex = value; }
        }

        public byte Velocity
        {
            get { return this.velocity; }
            set { this.velocity = value; }
        }
    }
}
