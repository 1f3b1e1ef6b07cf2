using PianoApp.Models;

namespace StatePageNamespace
{
    public class Settings
    {
        /// <summary>
        /// The track the main page shows; null when there is none.
        /// </summary>
        public Track Current { get; set; }

        /// <summary>
        /// Adds the track to the history list (Storage.ValidTracks); a missing track is not added.
        /// </summary>
        public static void AddToHistory(Track track)
        {
            if (track == null)
                return;

            lock (Storage.Tag)
                Storage.ValidTracks.Add(track);
        }
    }
}
