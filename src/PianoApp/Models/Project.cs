namespace PianoApp.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SkiaSharp;

    /// <summary>
    /// The tracks of a piece (its music sheet) with the times the drawing scales by.
    /// </summary>
    public class Project
    {
        public TimeSpan TotalTime { get; set; }

        public TimeSpan ChordTime { get; set; }

        public TimeSpan EndPoint { get; set; }

        public IList<Track> MusicSheet { get; set; }

        public IEnumerable<MidiNote> GetSequenceOfTrack(Track track) => track.MidiNotes ?? Enumerable.Empty<MidiNote>();

        /// <summary>
        /// Each note of the track with the paint of the track's state.
        /// </summary>
        public IEnumerable<(MidiNote Note, SKPaint Paint)> GetNotesStyled(Track track)
        {
            var paint = track.IsEnabled ? track.TrackColorPaint : track.DisabledTrackColorPaint;
            return GetSequenceOfTrack(track).Select(note => (note, paint));
        }
    }
}
