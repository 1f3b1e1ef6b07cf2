/*
 * Records played MIDI messages against a pausable clock. PressKey, ReleaseKey and the three pedal
 * methods build note-on (144), note-off (128) or control-change (176) events and pass them to
 * RecordEvent, which stores an event only while State is Recording. Record starts or resumes the
 * clock, Pause freezes it and Stop ends recording. Reset clears the clock but keeps the stored
 * events and the current State. Every State assignment raises StateChanged.
 */
using System;
using System.Collections.Generic;
using Commons.Music.Midi;

namespace PianoApp.Services
{
    public class MidiRecorder : IMidiRecorder
    {
        private const byte A0 = 21;

        private const byte SUSTAIN = 64;

        private const byte SOSTENUTO = 66;

        private const byte SOFTPEDAL = 67;

        private EventHandler stateChanged;

        private DateTime? startTime;

        /// <summary>
        /// Set while paused; Time reads this frozen instant instead of the current time.
        /// </summary>
        private DateTime? pauseTime = null;

        private RecorderState state = RecorderState.None;

        /// <summary>
        /// Grows for the recorder's lifetime; nothing in this class removes entries.
        /// </summary>
        private readonly List<(TimeSpan Time, MidiEvent Event)> events = new List<(TimeSpan Time, MidiEvent Event)>();

        public MidiRecorder(IMidiController midiController)
        {
        }

        public event EventHandler StateChanged
        {
            add { this.stateChanged += value; }
            remove { this.stateChanged -= value; }
        }

        public bool IsRecording
        {
            get { return this.state == RecorderState.Recording; }
        }

        public RecorderState State
        {
            get
            {
                return this.state;
            }

            // Every assignment raises StateChanged, even when the new state equals the old one.
            private set
            {
                this.state = value;
                this.stateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// What was played while recording, in order, each with the recorder's Time when it came.
        /// </summary>
        public IReadOnlyList<(TimeSpan Time, MidiEvent Event)> Events
        {
            get { return this.events; }
        }

        public TimeSpan Time
        {
            get
            {
                // Before the first Record, or after Reset, the elapsed time is zero.
                if (!this.startTime.HasValue)
                {
                    return TimeSpan.Zero;
                }

                return (this.pauseTime ?? DateTime.Now) - this.startTime.Value;
            }
        }

        public void PressKey(int keyNumber, byte volume)
        {
            // The key number is narrowed to a byte without checks, and volume becomes the note-on
            // velocity.
            this.RecordEvent(new MidiEvent(144, (byte)keyNumber, volume, null, 0, 0));
        }

        public void ReleaseKey(int keyNumber)
        {
            // Note-off is sent with velocity 0.
            this.RecordEvent(new MidiEvent(128, (byte)keyNumber, 0, null, 0, 0));
        }

        public void Softpedal(byte value)
        {
            // Each pedal is a control change on its standard controller number, with value as the
            // pedal position byte.
            this.RecordEvent(new MidiEvent(176, SOFTPEDAL, value, null, 0, 0));
        }

        public void Sostenuto(byte value)
        {
            this.RecordEvent(new MidiEvent(176, SOSTENUTO, value, null, 0, 0));
        }

        public void Sustain(byte value)
        {
            this.RecordEvent(new MidiEvent(176, SUSTAIN, value, null, 0, 0));
        }

        /// <summary>
        /// The start time is shifted back by the time already recorded. Example: start at t=0,
        /// Pause at t=5, Record again at t=20 sets startTime to t=15, so Time reads 5 s and runs on
        /// from there.
        /// </summary>
        public void Record()
        {
            // Resuming keeps the time recorded before the pause, so the clock goes on from there.
            this.startTime = DateTime.Now - (!this.pauseTime.HasValue ? TimeSpan.Zero : this.pauseTime.Value - this.startTime.Value);
            // Cleared only after the shift above, which needs the old pause instant; from now on
            // Time follows the live clock.
            this.pauseTime = null;
            this.State = RecorderState.Recording;
        }

        public void Pause()
        {
            // A second Pause keeps the first pause instant, so repeated calls don't move the
            // frozen time.
            this.pauseTime = this.pauseTime.HasValue ? this.pauseTime.Value : DateTime.Now;
            this.State = RecorderState.Paused;
        }

        public void Stop()
        {
            // With no pause instant kept, a later Record restarts the clock at zero instead of
            // resuming; earlier events keep their old times.
            this.pauseTime = null;
            this.State = RecorderState.Stopped;
        }

        public void Reset()
        {
            // The next Record then starts a fresh clock.
            this.startTime = null;
            this.pauseTime = null;
        }

        public void RecordEvent(MidiEvent evt)
        {
            // Events that arrive while Paused, Stopped or before any Record are dropped.
            if (this.IsRecording)
            {
                // Stamped with the current elapsed Time, so the list stays in arrival order.
                this.events.Add((this.Time, evt));
            }
        }
    }
}
