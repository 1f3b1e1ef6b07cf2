/*
 * Keeps the frame-rate counter's state and passes the game on to the base constructor.
 */
using System;
using Microsoft.Xna.Framework;

namespace PianoApp.Shared.Helpers
{
    public partial class FrameRateCounter
    {
        int frameRate;
        int frameCounter;
        TimeSpan elapsedTime;

        public FrameRateCounter(Game game)
            : base(game)
        {
        }
    }
}
