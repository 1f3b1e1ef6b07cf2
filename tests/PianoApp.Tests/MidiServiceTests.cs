using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NAudio.Midi;
using PianoApp.Services;
using Xunit;

namespace PianoApp.Tests
{
    public class MidiServiceTests
    {
        // Track 0: its name, tempo 120 bpm, a chord of 48 and 55 held to 1.5 s, four eighth notes
        // (250 ms each), tempo 60 bpm at 1 s, two more eighths (500 ms each), ending at 2 s.
        // Track 1, a response track: two notes, the second one running to lastTick; left out when
        // trackCount is 1.
        static MemoryStream TwoTrackFile(int lastTick = 1440, int trackCount = 2)
        {
            var tracks = new[] { new List<MidiEvent> { new TextEvent("Piano", MetaEventType.SequenceTrackName, 0), new TempoEvent(500000, 0), new TempoEvent(1000000, 960) }, new List<MidiEvent>() };
            void Note(int track, long time, int key, int length)
            {
                var on = new NoteOnEvent(time, 1, key, 80, length);
                tracks[track].Add(on);
                tracks[track].Add(on.OffEvent);
            }
            Note(0, 0, 48, 1200);
            Note(0, 0, 55, 1200);
            int[] keys = { 60, 62, 64, 65, 67, 69 };
            for (int i = 0; i < keys.Length; i++)
                Note(0, i * 240, keys[i], 240);
            Note(1, 0, 48, 960);
            Note(1, 960, 50, lastTick - 960);
            var events = new MidiEventCollection(1, 480);
            foreach (var track in tracks.Take(trackCount))
                events.AddTrack(track).Add(new MetaEvent(MetaEventType.EndTrack, 0, lastTick));
            events.PrepareForExport();
            var path = Path.GetTempFileName();
            MidiFile.Export(path, events);
            var stream = new MemoryStream(File.ReadAllBytes(path));
            File.Delete(path);
            return stream;
        }

        [Fact]
        public async Task LoadFileReadsNotesAndDuration()
        {
            var service = new MidiService(null);
            Assert.True(await service.LoadFile(TwoTrackFile()));

            Assert.Equal(new[] { (0, 48, 1500, 0), (0, 55, 1500, 0), (0, 60, 250, 0), (0, 48, 1000, 1), (250, 62, 250, 0), (500, 64, 250, 0), (750, 65, 250, 0), (1000, 67, 500, 0), (1000, 50, 1000, 1), (1500, 69, 500, 0) },
                service.Notes.Select(n => (n.Time, (int)n.Note, (int)n.Length, (int)n.Track)));
            Assert.Equal(TimeSpan.FromSeconds(2), service.Duration);
            Assert.Equal(2, service.Music.Tracks.Count);
            Assert.Equal(service.Music.Tracks.Sum(t => t.Messages.Count), service.Messages.Count);
            Assert.True(await service.LoadFile(TwoTrackFile(115680)));
            Assert.Equal(TimeSpan.FromMinutes(4), service.Duration);
            Assert.True(await service.LoadFile(TwoTrackFile(trackCount: 1)));
            Assert.Equal(TimeSpan.FromSeconds(2), service.Duration);

            var text = new MemoryStream(Encoding.UTF8.GetBytes("not a MIDI file, just some text\n"));
            Assert.False(await service.LoadFile(text));
        }

        [Fact]
        public async Task TogglePlayPlaysInOrderAndPauses()
        {
            // The test host holds pool threads in blocking waits; a paused play and the resumed
            // one each hold one more, so the clock's timer is given threads to run on.
            System.Threading.ThreadPool.GetMinThreads(out _, out int completionThreads);
            System.Threading.ThreadPool.SetMinThreads(16, completionThreads);
            var service = new MidiService(null);
            await service.LoadFile(TwoTrackFile());
            var received = new List<MessageReceivedEventArgs>();
            service.MessageReceived += (s, e) => { lock (received) received.Add(e); };
            const string allNotes = "48+ 55+ 60+ 60- 62+ 62- 64+ 64- 65+ 65- 67+ 48- 55- 67- 69+ 69-";
            string Notes() => string.Join(" ", received.Select(e => e.Message.Event.Msb + ((e.Message.Event.StatusByte & 0xF0) == 0x90 ? "+" : "-")));
            void AtTheirTime(IEnumerable<MessageReceivedEventArgs> events) => Assert.All(events.Where(e => e.Message.DeltaTime > 500), e => Assert.InRange(e.Position.TotalMilliseconds, e.Message.DeltaTime * 0.85, e.Message.DeltaTime * 1.15));

            var play = service.TogglePlay();
            Assert.Same(play, await Task.WhenAny(play, Task.Delay(15000)));
            Assert.True(await play);
            for (int i = 0; i < 100 && service.IsPlaying; i++)
                await Task.Delay(10);
            Assert.False(service.IsPlaying);

            // Every note message of track 0 in order (+ on, - off), through both tempo changes, at
            // positions within 15% of their time in the file past the first 500 ms.
            Assert.Equal(allNotes, Notes());
            Assert.All(received, e => Assert.Equal(0, e.Message.Event.Track));
            AtTheirTime(received);

            // Paused midway: the messages stop and the position stays.
            received.Clear();
            _ = service.TogglePlay();
            for (int i = 0; i < 300 && received.Count < 4; i++)
                await Task.Delay(10);
            Assert.True(await service.TogglePlay());
            int count = received.Count;
            var position = service.Position;
            await Task.Delay(400);
            Assert.InRange(count, 4, 6);
            Assert.Equal(count, received.Count);
            Assert.Equal(position, service.Position);
            Assert.True(position > TimeSpan.Zero);

            // Resumed after a few seconds: play goes on after the last message sent, to the end,
            // at its time in the file, and the paused play's own ending doesn't stop it.
            await Task.Delay(3600);
            _ = service.TogglePlay();
            for (int i = 0; i < 300 && received.Count < 16; i++)
                await Task.Delay(10);
            Assert.Equal(allNotes, Notes());
            AtTheirTime(received.Skip(count));
        }
    }
}
