/*
 * Event arguments that carry only the number of a note being switched off.
 */
using System;

namespace PianoApp
{
    public class NoteOffEventArgs : EventArgs
    {
        private int note;
        public int Note
        {
            get { return this.note; }
            set { this.note = value; }
        }
    }
}
