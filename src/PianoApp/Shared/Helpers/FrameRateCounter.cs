/*
 * A game component that counts one frame per Update call. Once more than a second of game time has
 * gathered, it stores that count as the frame rate and starts counting again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PianoApp.Shared.Helpers
{
    public partial class FrameRateCounter : DrawableGameComponent
    {
        protected override void LoadContent()
        {
        }

        protected override void UnloadContent()
        { }

        public override void Update(GameTime gameTime)
        {
            frameCounter = (frameCounter + 1) % int.MaxValue;

            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of resetting to zero keeps the overshoot, e.g.
                // 1.02 s leaves 0.02 s toward the next window, so the measured windows do not
                // drift.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
        }

        public void Draw(GameTime gameTime, string text)
        {
        }

        public void Draw(GameTime gameTime, string text, Vector2 position)
        {
        }
    }
}
