/*
 * Tests the music sheet view model in two ways: turning a cursor description into recorded MIDI
 * events and note ticks, and handling MIDI played by a device into the controller. Each test
 * builds the view model from the launched app's piano game, a new audio engine, the given
 * controller, a recorder on that same controller and the shared settings. The device test reads
 * private state by reflection and captures console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonServiceLocator;
using CoreMidi;
using PianoApp.Models.Music;
using PianoApp.Services;
using PianoApp.ViewModels;
using Xunit;

namespace PianoApp.Tests
{
    public class MusicSheetTests
    {
        static MusicSheetViewModel CreateViewModel(iOS.Services.MidiController controller)
        {
            // The view model takes the piano game from the service locator, so the app has to be
            // launched before it is built.
            TestApp.Launch();
            return new MusicSheetViewModel(ServiceLocator.Current.GetInstance<IPianoGame>(), new iOS.Services.AudioEngine(true),
                controller, new MidiRecorder(controller), Settings.Current);
        }

        [Fact]
        public void UpdateCursorDescription_RecordsPedalsAndNoteOff_AndNextTick()
        {
            var sheet = CreateViewModel(new iOS.Services.MidiController());
            sheet.CurrentTempo = 120;

            // Sustain 64 and sostenuto 10 become control changes carrying those values. The
            // noteOff key 60 and velocity 40 become a NoteOff event with touch 40.
            sheet.UpdateCursorDescription("{\"graphicalNote\":{\"isDot\":false},\"sound\":1,\"touch\":90,\"noteOff\":60,\"velocity\":40,\"sustain\":64,\"softpedal\":255,\"sostenuto\":10}");

            // Soft pedal 255 means no change; the key event itself waits for a dot entry.
            Assert.Equal(new[] {
                ((byte)TouchOnOffCodes.ControlChange, (byte)TouchOnOffCodes.SustainOn, (byte)64),
                ((byte)TouchOnOffCodes.ControlChange, (byte)TouchOnOffCodes.SostenutoOn, (byte)10),
                ((byte)TouchOnOffCodes.NoteOff, (byte)60, (byte)40),
            }, sheet.Record.Events.Select(e => (e.Event, e.Note, e.Touch)));
            // Every event is recorded at tick 0 because nothing has advanced the record before the
            // cursor update.
            Assert.All(sheet.Record.Events, e => Assert.Equal(0, e.Tick));
            Assert.Equal(60, sheet.CursorDescription.NoteOffTick);
            // The test pins these ticks at tempo 120; any change to tick arithmetic must keep both
            // values.
            Assert.Equal(9960, sheet.CursorDescription.NoteOnTick);
        }

        [Fact]
        public void DeviceInput_PressesKeysAndPedals_SendingToTheKeyboardOnlyWhenVisible()
        {
            var controller = new iOS.Services.MidiController();
            controller.Update();
            var sheet = CreateViewModel(controller);
            // The test reads the private pressedKeys map, which holds note to velocity, so
            // renaming that field breaks the test.
            var pressedKeys = (Dictionary<int, byte>)typeof(MusicSheetViewModel)
                .GetField("pressedKeys", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sheet);

            // A device playing into the virtual source, which the controller's input port listens to.
            var device = new MidiClient("Test device").CreateOutputPort("Test output");
            // The virtual keyboard reports itself as console lines, so Play redirects Console.Out
            // around a send and keeps only lines with that prefix. The finally block puts the
            // console back even if Send throws.
            List<string> Play(params byte[] message)
            {
                var output = new StringWriter();
                var console = Console.Out;
                Console.SetOut(output);
                try
                {
                    // Per the MIDI standard, 0x90, 0x80 and 0xB0 are note-on, note-off and control
                    // change on channel one. Controller 64 is the damper pedal.
                    device.Send(MidiEndpoint.GetDestination(0), new[] { new MidiPacket(0, message) });
                }
                finally
                {
                    Console.SetOut(console);
                }
                return output.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("virtual keyboard:")).ToList();
            }

            sheet.IsKeyboardVisible = false;
            Assert.Empty(Play(0x90, 60, 100));
            // With the keyboard hidden nothing is sent, but the key is still held in pressedKeys
            // with its velocity.
            Assert.Equal(100, pressedKeys[60]);

            sheet.IsKeyboardVisible = true;
            Assert.Equal(new[] { $"virtual keyboard: {(byte)VKeyEvents.Down} 60 100" }, Play(0x90, 60, 100));
            Assert.Equal(new[] { $"virtual keyboard: {(byte)VKeyEvents.DamperPedal} 0 127" }, Play(0xB0, 64, 127));
            Assert.Equal(new[] { $"virtual keyboard: {(byte)VKeyEvents.Up} 60 0" }, Play(0x80, 60, 0));
            // The note-off for 60 removes its entry. Because the map is keyed by note, the two
            // presses of 60 left only that one entry.
            Assert.Empty(pressedKeys);
        }
    }
}
