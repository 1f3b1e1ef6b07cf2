using System.Collections.Generic;

namespace VisualPiano.Helpers
{
    /// <summary>
    /// Maps the part of SoundFont file (SFZ extension) that corresponds to keyboard notes.
    /// </summary>
    public class SfzKeyMap
    {
        /// <summary>
        /// Keyed by MIDI note number; only notes given a region at construction can be looked up.
        /// </summary>
        private Dictionary<int, SfzRegion> regions;

        /// <summary>
        /// Initializes a new instance of the <see cref="SfzKeyMap"/> class.
        /// </summary>
        /// <param name="regions">A map of prepared regions,</param>
        /// <param name="lowestKey">The note number of the lowest key.</param>
        /// <param name="highestKey">The note number of the highest key.</param>
        private SfzKeyMap(Dictionary<int, SfzRegion> regions, ushort lowestKey, ushort highestKey)
        {
            // Stores the caller's dictionary reference, so later changes the caller makes to it
            // show through here.
            this.regions = regions;
            this.LowestKey = lowestKey;
            this.HighestKey = highestKey;
        }

        /// <summary>
        /// Gets the lowest key note number.
        /// </summary>
        /// <returns>The lowest key note number</returns>
        public ushort LowestKey { get; private set; }

        /// <summary>
        /// Gets the highest key note number.
        /// </summary>
        /// <returns>The highest key note number.</returns>
        public ushort HighestKey { get; private set; }

        /// <summary>
		/// Gets the <see cref="SfzRegion" /> with the specified note.
		/// </summary>
		/// <param name="note">The note.</param>
		/// <returns>The corresponding <see cref="SfzRegion" />.</returns>
		public SfzRegion this[int note]
        {
            // Throws KeyNotFoundException for a note with no region; LowestKey and HighestKey are
            // not consulted here.
            get { return this.regions[note]; }
        }
    }
}
