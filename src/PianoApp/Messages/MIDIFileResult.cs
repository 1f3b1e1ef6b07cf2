/*
 * Bundles a file path, its URL string, one chosen Track and the full track list, all settable.
 */
using System.Collections.Generic;
using PianoApp.Models;

namespace PianoApp.Messages
{
    public class MIDIFileResult
    {
        public string FilePath { get; set; }

        public string FilePathURL { get; set; }

        public Track Track { get; set; }

        public IList<Track> TrackList { get; set; }
    }
}
