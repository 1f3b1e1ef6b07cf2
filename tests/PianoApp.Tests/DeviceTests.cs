/*
 * Checks two device services against the stubbed platform. The first test runs the audio engine
 * and reads the sampler's calls back as "Sampler:" lines on standard output. The second sends
 * notes through the MIDI controller and watches what arrives through MidiEventReceived, with
 * output enabled, disabled and pointed at an unknown device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreMidi;
using Foundation;
using PianoApp.iOS.Services;
using Xunit;

namespace PianoApp.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void AudioEngine_NotesPedalAndMuteReachTheSampler()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Standard output is captured so the sampler's lines can be read back; the finally
            // block restores it even if the engine throws.
            Console.SetOut(output);
            try
            {
                // The using block disposes the engine before the notification below is posted,
                // which is the order that check relies on.
                using (var engine = new AudioEngine(true))
                {
                    engine.NoteOn(60, 100, 0);
                    // Per the expected list, Sustain(true) reaches the sampler as controller 64
                    // with value 64, and MuteAll as controller 120 with value 0.
                    engine.Sustain(true);
                    engine.NoteOff(60, 0);
                    engine.MuteAll();
                }
                // A disposed engine no longer follows the app's activations.
                NSNotificationCenter.DefaultCenter.PostNotificationName(UIKit.UIApplication.DidBecomeActiveNotification);
            }
            finally
            {
                Console.SetOut(console);
            }

            // Only sampler lines are compared, so other console output is ignored. A sampler line
            // caused by the notification posted after Dispose would lengthen the list and fail the
            // comparison.
            var lines = output.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("Sampler:"));
            Assert.Equal(new[] {
                "Sampler: note on 60, velocity 100, channel 0",
                "Sampler: controller 64, value 64, channel 0",
                "Sampler: note off 60, channel 0",
                "Sampler: controller 120, value 0, channel 0",
            }, lines);
        }

        [Fact]
        public void MidiController_SendsToTheChosenOutput_AndRaisesWhatArrives()
        {
            var controller = new MidiController();
            var received = new List<byte[]>();
            controller.MidiEventReceived += (s, e) => received.Add(e.MidiMessage);

            // Ports are set up once: the virtual source is connected once, so a note comes back once.
            controller.Update();
            controller.Update();
            controller.MidiOutputEnabled = true;
            // The output is chosen by the endpoint's name, not by its index.
            controller.OutputSource = MidiEndpoint.GetDestination(0).Name;
            controller.SendNoteOn(64, 80);
            // 0x90 is a note-on on channel 0, followed by key 64 and velocity 80; Assert.Single
            // fails if the note came back twice.
            Assert.Equal(new byte[] { 0x90, 64, 80 }, Assert.Single(received));

            received.Clear();
            // With output disabled, the note-off is not sent, so nothing returns.
            controller.MidiOutputEnabled = false;
            controller.SendNoteOff(64);
            Assert.Empty(received);

            controller.MidiOutputEnabled = true;
            // A name that matches no endpoint leaves nowhere to send, even with output enabled.
            controller.OutputSource = "No such device";
            controller.SendNoteOn(64, 80);
            Assert.Empty(received);
        }
    }
}
