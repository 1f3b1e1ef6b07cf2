// Stand-in for Commons.Music.Midi DeltaTimeSpec conversions: message times are milliseconds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commons.Music.Midi
{
    public static class DeltaTimeSpec
    {
        /// <summary>
        /// Turns every message's DeltaTime into the time since the start of its track, in place, and
        /// answers the messages of all tracks in time order (tracks in order where times are equal).
        /// </summary>
        public static IReadOnlyList<MidiMessage> ConvertDeltaTimesToAbsoluteTimes(IEnumerable<MidiTrack> tracks)
        {
            foreach (var track in tracks)
            {
                int time = 0;
                foreach (var message in track.Messages)
                    message.DeltaTime = time += message.DeltaTime;
            }
            return tracks.SelectMany(t => t.Messages).OrderBy(m => m.DeltaTime).ToList();
        }

        /// <summary>
        /// Milliseconds to TimeSpan ticks.
        /// </summary>
        public static long ConvertDeltaTimeToTicks(long deltaTime) => deltaTime * TimeSpan.TicksPerMillisecond;
    }
}
