namespace PianoApp.Helpers
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// The clock that drives MidiService playback: every 10 ms it advances Time by the real time
    /// passed, scaled by Tempo, and calls Updated with the previous and the new Time, until
    /// Complete. A Tempo of 0 holds the clock, and a held clock calls nothing.
    /// </summary>
    public class TempTimeManager : IDisposable
    {
        const int Interval = 10;

        readonly object gate = new object();
        readonly Stopwatch watch = Stopwatch.StartNew();
        TimeSpan lastTick;

        public TempTimeManager(double startSeconds)
        {
            Time = TimeSpan.FromSeconds(startSeconds);
            Timer = new System.Threading.Timer(_ => Tick(), null, Interval, Interval);
        }

        public bool AutoIncrement { get; set; }

        public bool AutoAdvance { get; set; }

        public double Tempo { get; set; } = 1;

        public TimeSpan Time { get; set; }

        public bool Complete { get; set; }

        public System.Threading.Timer Timer { get; }

        public Action<TimeSpan, TimeSpan> Updated { get; set; }

        void Tick()
        {
            // Timer callbacks may overlap; one tick runs at a time.
            lock (gate)
            {
                var now = watch.Elapsed;
                var prev = Time;
                Time += TimeSpan.FromTicks((long)((now - lastTick).Ticks * Tempo));
                lastTick = now;
                if (!Complete && Time != prev)
                    Updated?.Invoke(prev, Time);
            }
        }

        public void Dispose() => Timer.Dispose();
    }
}
