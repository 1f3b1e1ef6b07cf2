/*
 * Drives MidiRecorder through record, pause, resume, stop and reset, checking its state, its clock
 * and the events it keeps, read as (status byte, first data byte, second data byte). Sleeps of 20
 * ms between calls make the recorded times strictly increase and let the clock move measurably.
 * StateChanged is counted: once for the first Record, and four times across Record, Pause, Record,
 * Stop and Reset.
 */
using System;
using System.Linq;
using System.Threading;
using PianoApp.Services;
using Xunit;

namespace PianoApp.Tests
{
    public class MidiRecorderTests
    {
        [Fact]
        public void RecordingKeepsKeysAndPedalsWithTheirTime()
        {
            var recorder = new MidiRecorder(null);
            int changes = 0;
            recorder.StateChanged += (s, e) => changes++;
            Assert.Equal(RecorderState.None, recorder.State);
            Assert.Equal(TimeSpan.Zero, recorder.Time);

            recorder.Record();
            recorder.PressKey(60, 90);
            Thread.Sleep(20);
            recorder.Sustain(127);
            Thread.Sleep(20);
            recorder.ReleaseKey(60);

            Assert.Equal(RecorderState.Recording, recorder.State);
            // 144 is a note-on, 176 a control change (controller 64 is sustain) and 128 a
            // note-off, all on channel 0; the release is recorded with velocity 0.
            Assert.Equal(new[] { (144, 60, 90), (176, 64, 127), (128, 60, 0) },
                recorder.Events.Select(e => ((int)e.Event.StatusByte, (int)e.Event.Msb, (int)e.Event.Lsb)));
            Assert.True(recorder.Events[0].Time < recorder.Events[1].Time && recorder.Events[1].Time < recorder.Events[2].Time);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void PauseFreezesTimeAndKeepsNothing()
        {
            var recorder = new MidiRecorder(null);
            int changes = 0;
            recorder.StateChanged += (s, e) => changes++;
            recorder.Record();
            Thread.Sleep(20);
            recorder.Pause();

            var frozen = recorder.Time;
            Thread.Sleep(200);
            // While paused, the clock does not move across 200 ms.
            Assert.Equal(frozen, recorder.Time);
            Assert.True(frozen > TimeSpan.Zero);
            recorder.PressKey(60, 90);
            recorder.Softpedal(127);
            // Keys and pedals played while paused are not kept.
            Assert.Empty(recorder.Events);
            Assert.Equal(RecorderState.Paused, recorder.State);

            recorder.Record();
            Thread.Sleep(20);
            Assert.True(recorder.Time > frozen);
            recorder.Sostenuto(127);
            Assert.Equal(RecorderState.Recording, recorder.State);
            // Sostenuto is recorded as controller 66, and it is the only event kept after the
            // resume.
            Assert.Equal((176, 66, 127), ((int)recorder.Events.Single().Event.StatusByte, (int)recorder.Events[0].Event.Msb, (int)recorder.Events[0].Event.Lsb));

            recorder.Stop();
            Assert.Equal(RecorderState.Stopped, recorder.State);
            recorder.Reset();
            // Reset sets the clock back to zero.
            Assert.Equal(TimeSpan.Zero, recorder.Time);
            Assert.Equal(4, changes);
        }
    }
}
