using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PianoApp.Controls
{
    public partial class MusicVisualizer
    {
        /// <summary>
        /// The circle centres in pixels, one list per ring, innermost first.
        /// </summary>
        List<List<SKPoint>> coordinates = new List<List<SKPoint>>();

        float[] keyStates = new float[0];

        readonly Random r = new Random();

        /// <summary>
        /// Lays out Elements circles on Circles rings around the middle of the view: the rings
        /// evenly spaced out to the nearer edge, the elements shared out ring by ring from the
        /// inside and evenly spaced on each ring, the first at the right.
        /// </summary>
        void UpdateValues()
        {
            coordinates = new List<List<SKPoint>>();
            if (Circles <= 0)
                return;

            var spacing = (float)Math.Min(Width, Height) / 2 / (Circles + 1);
            var perRing = (Elements + Circles - 1) / Circles;
            for (var ring = 0; ring < Circles; ring++)
            {
                var count = Math.Max(0, Math.Min(perRing, Elements - ring * perRing));
                var radius = (ring + 1) * spacing;
                coordinates.Add(Enumerable.Range(0, count)
                    .Select(i => 2 * Math.PI * i / count)
                    .Select(angle => new SKPoint((float)(Width / 2 + radius * Math.Cos(angle)), (float)(Height / 2 + radius * Math.Sin(angle))))
                    .ToList());
            }
        }

        /// <summary>
        /// The key states, one per element, grown to hold at least count entries.
        /// </summary>
        float[] GetKeyStates(int count)
        {
            if (keyStates.Length < count)
                Array.Resize(ref keyStates, count);
            return keyStates;
        }

        /// <summary>
        /// The element index of a circle centre, counted ring by ring from the inside.
        /// </summary>
        int GetKeyIndex(SKPoint point) => coordinates.SelectMany(ring => ring).ToList().IndexOf(point);

        /// <summary>
        /// The rings are laid out again for the new size before the canvas is painted at it.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            UpdateValues();
            base.OnSizeAllocated(width, height);
        }
    }
}
