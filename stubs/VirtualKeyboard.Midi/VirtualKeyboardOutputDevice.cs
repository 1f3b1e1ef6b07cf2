// Stand-in for the virtual keyboard's MIDI output device: each message it is sent is written to standard output, one line each.
using System;

namespace VirtualKeyboard.Midi
{
    public class VirtualKeyboardOutputDevice
    {
        public void Send (byte code, byte data1, byte data2)
        {
            Console.WriteLine ($"virtual keyboard: {code} {data1} {data2}");
        }
    }
}
