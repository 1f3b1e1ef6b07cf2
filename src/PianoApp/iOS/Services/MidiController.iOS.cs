/*
 * Connects the app to CoreMIDI on iOS: messages from every source present at setup are raised as
 * MidiEventReceived, and note on and off messages go out to one destination chosen by name. Update
 * creates the client and ports on its first call only. Sending is skipped unless output is
 * enabled, the output port exists and OutputSource names an existing destination. The
 * selected-device properties raise PropertyChanged through Bindable.SetProperty.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Foundation;
using UIKit;
using AudioUnit;
using CoreMidi;
using AVFoundation;
using CoreAudioKit;
using AudioToolbox;

using PianoApp.Helpers;
using PianoApp.Services;

namespace PianoApp.iOS.Services
{
	public class MidiController : IMidiController {

		public event EventHandler SetupChanged;
		public event EventHandler<MidiEventReceivedEventArgs> MidiEventReceived;
		public event PropertyChangedEventHandler PropertyChanged;

		bool midiOutputEnabled;

		MidiEndpoint endpoint;

		MidiNetworkSession session;

		MidiPort inputPort;
		MidiPort outputPort;
		MidiClient client;

		public int ExternalDeviceCount { get; }
		public bool MidiOutputEnabled {
			set { midiOutputEnabled = value; }
		}

		string inputSource;
		public string InputSource {
			set {
				inputSource = value;
			}
		}
		string outputSource;
		public string OutputSource {
			set {
				outputSource = value;
				// The output endpoint is the destination of that name; an unknown name leaves none,
				// so nothing is sent.
				endpoint = null;
				// If several destinations share the name, the loop keeps overwriting, so the last
				// match is used.
				for (int i = 0; i < MidiEndpoint.DestinationCount; i++) {
					var dst = MidiEndpoint.GetDestination (i);
					if (dst.Name == value)
						endpoint = dst;
				}
			}
		}

		string selectedInputDevice;
		public string SelectedInputDevice {
			get => selectedInputDevice;
			set => SetProperty (ref selectedInputDevice, value);
		}
		string selectedOutputDevice;
		public string SelectedOutputDevice {
			get => selectedOutputDevice;
			set => SetProperty (ref selectedOutputDevice, value);
		}
		public bool LightsControlEnabled { get; set; }

		/// <summary>
		/// CallerMemberName fills in the calling property's name, so the event names the property
		/// that was set.
		/// </summary>
		bool SetProperty<T> (ref T field, T value, [CallerMemberName] string propertyName = null)
			=> Bindable.SetProperty (ref field, value, () => PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (propertyName)), null);

		/// <summary>
		/// High nibble 1001 is note on, low nibble 0000 is the first MIDI channel; 0b_1001_0000
		/// equals 144.
		/// </summary>
		const byte NOTE_ON = 0b_1001_0000; // midi_byte = 144;
		const byte NOTE_OFF = 0b_1000_0000; // midi_byte = 128;

		const byte 
		CTL_SUSTAIN      = 64,
		CTL_SOSTENUTO    = 66,
		CTL_SOFTPEDAL    = 67,
		CTL_MUTEALL      = 120,
		CTL_RESET        = 121;

		public MidiController ()
		{
		}

		public void Update ()
		{
			// Later calls do nothing, so sources that appear after the first call are not
			// connected.
			if (client == null) {
				ConfigurePorts ();
			}
		}

		void ConfigurePorts()
		{
			client = new MidiClient ("F# MIDI Client");
			outputPort = client.CreateOutputPort ("F# Output Port");
			inputPort = client.CreateInputPort ("F# Input Port");
			var n = MidiEndpoint.SourceCount;

			for (int i = 0; i < n; i++) {
				var src = MidiEndpoint.GetSource (i);
				inputPort.ConnectSource (src);
			}

			inputPort.MessageReceived += (s, e) => OnMidiEventReceived (e);
		}

		void OnMidiEventReceived (MidiPacketsEventArgs e)
		{
			MidiEventReceived?.Invoke (this, new MidiEventReceivedEventArgs (e.Packets));
		}

		void SendPackets(MidiPacket[] packets)
		{
			// Any missing condition drops the packets silently.
			if (!midiOutputEnabled || outputPort == null || endpoint == null)
				return;
			outputPort.Send (endpoint, packets);
		}

		public void SendNoteOn (byte note, byte velocity)
		{
			byte[] data = {
				NOTE_ON, note, velocity
			};
			var packets = new MidiPacket[1];
			// A timestamp of 0 asks CoreMIDI to send the packet immediately.
			packets [0] = new MidiPacket (0, data);

			SendPackets (packets);
		}

		public void SendNoteOff (byte note)
		{
			// Note off is sent with velocity 0 on the first channel.
			byte[] data = {
				NOTE_OFF, note, 0
			};
			var packets = new MidiPacket[1];
			packets [0] = new MidiPacket (0, data);

			SendPackets (packets);
		}
	}
}
