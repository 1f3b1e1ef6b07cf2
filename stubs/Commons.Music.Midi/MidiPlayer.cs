// Stand-in for the managed MIDI library's player: it keeps what it is given and the state Play and Pause put it in; it sends nothing to any device.
using System.Threading.Tasks;

namespace Commons.Music.Midi
{
    public enum MidiPlayerStatus
    {
        Idle,
        Stopped,
        Paused,
        Forward,
        Rewind,
    }

    /// <summary>
    /// The piano the player plays to.
    /// </summary>
    public class PianoInfo
    {
        public bool IsPianoConnected { get; set; }
    }

    public class MidiPlayer
    {
        /// <summary>
        /// A track with no messages, to load when there is nothing to play.
        /// </summary>
        public static readonly MidiTrack Empty = new MidiTrack(0);

        readonly int tempo;
        readonly int ticksPerQuarter;
        MidiTrack track;

        /// <summary>
        /// The tempo event gives the microseconds per quarter note, ticksPerQuarter the ticks per
        /// quarter note.
        /// </summary>
        public MidiPlayer(MidiEvent tempo, int ticksPerQuarter)
        {
            this.tempo = tempo.DecodeTempo();
            this.ticksPerQuarter = ticksPerQuarter;
        }

        public MidiPlayerStatus Status { get; private set; } = MidiPlayerStatus.Idle;

        /// <summary>
        /// The position in 100 ns ticks.
        /// </summary>
        public long Position { get; private set; }

        public PianoInfo PianoInfo { get; set; }

        public float Volume { get; set; }

        public Task Load(MidiTrack track)
        {
            this.track = track;
            Position = 0;
            return Task.CompletedTask;
        }

        public void Play() => Status = MidiPlayerStatus.Forward;

        public void Pause() => Status = MidiPlayerStatus.Paused;

        /// <summary>
        /// This player drives no renderer and no lights, so there is nothing to resume or reset.
        /// </summary>
        public void ResumeRenderer()
        {
        }

        public void ResetLights()
        {
        }
    }

    public partial class MidiEvent
    {
        /// <summary>
        /// A tempo meta event of the given microseconds per quarter note.
        /// </summary>
        public static MidiEvent Tempo(int microsecondsPerQuarter)
        {
            var data = new[] { (byte)(microsecondsPerQuarter >> 16), (byte)(microsecondsPerQuarter >> 8), (byte)microsecondsPerQuarter };
            return new MidiEvent(0xFF, (byte)MetaEventType.SetTempo, 0, data, 0, data.Length);
        }
    }
}
