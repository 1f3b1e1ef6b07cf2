/*
 * Plays a loaded MIDI file by walking its messages against a clock, raising events for each
 * message sent and for cursor updates. LoadFile parses notes and music from a stream and derives
 * Duration; TogglePlay then switches between Play and Pause. Play runs a worker task that steps
 * through non-response-track messages whenever its time manager calls Updated. Pause clears
 * IsPlaying so that the walk stops, and keeps position for the next Play. The fields position,
 * startTime and lastUpdate are shared between callers and the playback callbacks.
 */
namespace PianoApp.Services
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using Xamarin.Essentials;

    using Commons.Music.Midi;
    using static Commons.Music.Midi.MidiEvent;
    using Commons.IO;

    using PianoApp.Models;
    using PianoApp.Helpers;

    public partial class MidiService : IMidiService
    {
        public event EventHandler CursorIndexChanged;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public event EventHandler StateChanged;

        readonly IAudioEngine audioEngine;
        MidiMusic music;
        TimeSpan position;
        bool isPlaying;
        double tempo;
        IReadOnlyList<MidiNote> notes;
        /// <summary>
        /// Set on each Play and reset to MinValue by Pause. Its default is also MinValue, so the
        /// first Play after construction takes the resume branch with the position LoadFile set to
        /// zero. It also identifies the current play to the completion callback.
        /// </summary>
        DateTime startTime;
        int lastMsgIndex;
        int lastTime;
        DateTime lastUpdate;
        Task playTask;

        public MidiService(IAudioEngine audioEngine)
        {
            this.audioEngine = audioEngine;
        }

        public IAudioEngine AudioEngine => audioEngine;

        /// <summary>
        /// Parsed MidiMusic
        /// </summary>
        public MidiMusic Music
        { 
            get => music;
            private set
            {
                music = value;
                // Messages is rebuilt each time Music is set and becomes null with it; the rest of
                // the class reads each message's DeltaTime as an absolute time.
                Messages = music == null ? null : DeltaTimeSpec.ConvertDeltaTimesToAbsoluteTimes(music.Tracks);
            }
        }

        public TimeSpan Position => position;

        public TimeSpan Duration { get; private set; }

        public bool IsPlaying { get => isPlaying; private set => isPlaying = value; }

        public double Tempo
        {
            set => tempo = value;
        }

        public IReadOnlyList<MidiMessage> Messages { get; private set; }

        public IReadOnlyList<MidiNote> Notes { get => notes; private set => notes = value; }

        void OnMessageReceived(MidiMessage msg)
        {
            // Position grows by the wall time since the previous message; for example, 120 ms
            // between two sends adds 120 ms. While paused, position stays where it is, but
            // lastUpdate still moves.
            if (isPlaying && startTime > DateTime.MinValue)
                position += DateTime.UtcNow - lastUpdate;
            lastUpdate = DateTime.UtcNow;
            MessageReceived?.Invoke(this, new MessageReceivedEventArgs(msg)
            {
                Position = position,
                Message = msg
            });

            switch (msg.Event.EventType)
            {
                case MidiEventType.Meta:
                    if (msg.Event.Meta == MetaEventType.SetTempo)
                    {
                        var tempo = msg.Event.DecodeTempo();
                        var time = (double)position.Ticks / tempo / Music.DeltaTimeSpec / TimeSpan.TicksPerMillisecond;
                        System.Diagnostics.Debug.WriteLine("Tempo updated to " + tempo + " at " + position + ": " + time);
                        lastTime = (int)time;
                    }
                    break;
            }
        }

        void UpdateCursor()
        {
            CursorIndexChanged?.Invoke(this, EventArgs.Empty);
            // Reschedules itself every 50 ms with no stop condition, so once called the event
            // keeps firing indefinitely.
            Task.Delay(50).ContinueWith(_ => UpdateCursor());
        }

        public async Task<bool> LoadFile(Stream stream)
        {
            // A new file plays from its start, not from where a paused one stopped.
            position = TimeSpan.Zero;
            Notes = await DeserializeNotes(stream);
            Music = await DeserializeMidi(stream);

            // Notes and Music stay assigned even when false is returned; a null Music also clears
            // Messages.
            if (Notes == null || Music == null)
                return false;

            // With no messages, Duration keeps the value from the previously loaded file.
            if (Messages.Count > 0)
            {
                // First estimate from the last message's absolute time. It is replaced below by
                // the time of the first response-track message at that same time, when there is one.
                Duration = TimeSpan.FromTicks((long)DeltaTimeSpec.ConvertDeltaTimeToTicks(Messages.Last().DeltaTime));
                System.Diagnostics.Debug.WriteLine("Duration: " + Duration);

                // wait for the last response message.
                var lastTime = Messages.Last().DeltaTime;
                var lastResponse = Messages.FirstOrDefault(m => m.DeltaTime == lastTime && IsResponseTrack(m.Event.Track));
                Duration = TimeSpan.FromTicks((long)DeltaTimeSpec.ConvertDeltaTimeToTicks(lastResponse?.DeltaTime ?? lastTime));
            }

            return true;
        }

        /// <summary>
        /// Tracks 1, 5, 9 and so on are response tracks: 5 % 4 = 1, while 4 % 4 = 0. Play skips
        /// them, and LoadFile uses them to end Duration.
        /// </summary>
        bool IsResponseTrack(int track) => track % 4 == 1;

        public Task<bool> TogglePlay() => IsPlaying ? Pause() : Play();

        async Task<bool> Play()
        {
            IsPlaying = true;
            // After a pause startTime is MinValue and position is where it stopped, so play goes
            // on after the last message before it; any other play starts from the first message.
            var resume = startTime == DateTime.MinValue ? position : TimeSpan.Zero;
            var started = startTime = lastUpdate = DateTime.UtcNow;

            // Messages are concatenated track by track rather than merged by time.
            var events = Music.Tracks.Where(t => !IsResponseTrack(t.Number)).SelectMany(t => t.Messages);
            // Example: resume 2 s with messages at 0, 1.5, 2 and 3 s takes the 2 s message. With
            // resume zero, TakeWhile yields nothing and the first message is used, which throws
            // when no non-response message exists.
            MidiMessage lastMsg = events.TakeWhile(m => resume > TimeSpan.Zero && DeltaTimeSpec.ConvertDeltaTimeToTicks(m.DeltaTime) <= resume.Ticks).LastOrDefault() ?? events.First();
            TimeSpan currentTime = TimeSpan.FromTicks((long)DeltaTimeSpec.ConvertDeltaTimeToTicks(lastMsg.DeltaTime));
            playTask = Task.Factory.StartNew(() =>
            {
                // Nothing sets resetEvent, so each WaitOne only waits 10 ms; the event is disposed
                // when the worker returns.
                using var resetEvent = new ManualResetEvent(false);

                TempTimeManager timeManager = null;
                // The clock starts at the start message's time in seconds, so resumed play
                // compares later messages against that time.
                timeManager = new TempTimeManager(currentTime.TotalSeconds)
                {
                    AutoIncrement = false,
                    AutoAdvance = false,
                    Updated = (prev, e) =>
                    {
                        var msg = lastMsg;
                        // The walk stops at the end of the messages, on a pause, or at a
                        // response-track message; each exit that does not return runs the
                        // completion block below.
                        while ((msg = msg.GetNext()) != null && IsPlaying && !IsResponseTrack(msg.Event.Track))
                        {
                            // TotalMilliseconds * TicksPerMillisecond gives TimeSpan ticks, e.g.
                            // 1.5 ms becomes 15,000.
                            var stop = timeManager.Time.TotalMilliseconds * TimeSpan.TicksPerMillisecond;
                            var ticks = DeltaTimeSpec.ConvertDeltaTimeToTicks(msg.DeltaTime);

                            switch (msg.Event.EventType)
                            {
                                case MidiEventType.Meta:
                                    switch (msg.Event.Meta)
                                    {
                                        case MetaEventType.SetTempo:
                                            // Meta events are handled here and are never passed to
                                            // OnMessageReceived from this loop. Message times
                                            // already include the tempo changes, so the clock
                                            // keeps its rate.
                                            System.Diagnostics.Debug.WriteLine("Updated tempo: " + timeManager.Tempo);
                                            break;
                                    }
                                    break;

                                default:
                                    // Returning before the message is sent leaves lastMsg
                                    // unchanged, so the next callback begins again with this
                                    // message and sends it once its time has come.
                                    if (stop < ticks)
                                        return;
                                    OnMessageReceived(msg);
                                    break;
                            }

                            lastMsg = msg;
                            currentTime = TimeSpan.FromTicks((long)DeltaTimeSpec.ConvertDeltaTimeToTicks(lastMsg.DeltaTime));
                        }
                        try
                        {
                            timeManager.Tempo = 0;
                            timeManager.Time = TimeSpan.FromTicks((long)DeltaTimeSpec.ConvertDeltaTimeToTicks(lastMsg.DeltaTime));

                            System.Diagnostics.Debug.WriteLine("MIDI seq completed.");
                            // After 5 seconds, setting Complete ends the wait loop below. The
                            // timers are then disposed, and IsPlaying is cleared unless a pause or
                            // another play has come since.
                            Task.Factory.StartNew(async () => await Task.Delay(5000).ContinueWith(_ =>
                            {
                                timeManager.Complete = true;
                                timeManager.Dispose();
                                timeManager.Timer.Dispose();
                                if (startTime == started)
                                    IsPlaying = false;
                            }));
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine(ex);
                            throw ex;
                        }
                    }
                };

                while (!timeManager.Complete)
                    resetEvent.WaitOne(10);

            });

            // Publishes currentTime as position and raises CursorIndexChanged right after the
            // worker is started.
            await UpdatePosition(currentTime);

            // Play's task, and so TogglePlay's when it starts play, completes only once the worker
            // ends, at least 5 seconds after the walk stops.
            await playTask;

            return true;
        }

        async Task<bool> Pause()
        {
            if (playTask == null)
                return false;

            // Changing startTime also makes any pending completion callback of the paused play
            // leave IsPlaying alone.
            startTime = DateTime.MinValue;

            // The worker's walk checks IsPlaying for each message and stops on its next step; the
            // worker task itself is not awaited here.
            IsPlaying = false;
            
            var position = this.position;
            // position is not recomputed; it keeps the value last advanced in OnMessageReceived,
            // which the next Play resumes from.
            await UpdatePosition(position);
            System.Diagnostics.Debug.WriteLine("Pos updated: " + position);
            playTask = null;

            return true;
        }

        async Task UpdatePosition(TimeSpan position)
        {
            this.position = position;
            // Handlers run on a thread-pool thread rather than the caller's, so handlers that
            // touch UI need to marshal back to it.
            await Task.Run(() => CursorIndexChanged?.Invoke(this, EventArgs.Empty));
        }
    }
}
