/*
 * Event argument types whose constructors take either a key number or a pedal type, together with
 * a byte value.
 */
using Microsoft.Xna.Framework;
using System;

namespace PianoApp.Shared.Components
{
    public class KeyStateEventArgs : EventArgs
    {
        public KeyStateEventArgs(int keyNumber, byte value)
        {
        }
    }
    public class PedalStateEventArgs : EventArgs
    {
        public PedalStateEventArgs(PedalType pedal, byte value)
        {
        }
    }
}
