/*
 * Event arguments that expose the cursor index after a change through CursorIndex.
 */
using System;

namespace PianoApp.ViewModels
{
    public class CursorIndexChangedEventArgs : EventArgs
    {
        public CursorIndexChangedEventArgs(int oldCursorIndex, int cursorIndex)
        {
            this.CursorIndex = cursorIndex;
        }

        public int CursorIndex { get; }
    }
}
