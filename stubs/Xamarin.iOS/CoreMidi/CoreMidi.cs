// Stand-in for Xamarin.iOS CoreMIDI: one virtual device, whose destination loops every packet sent to it back to its source.
using System;
using System.Collections.Generic;

namespace CoreMidi
{
	/// <summary>
	/// One virtual device stands for the system's endpoints: packets sent through any port to its
	/// destination reach, on the sending thread, the MessageReceived handlers of every input port
	/// connected to its source, whereas CoreMIDI calls its read handlers on a thread of its own.
	/// </summary>
	public class MidiPacket
	{
		public MidiPacket (long timestamp, byte [] bytes)
		{
			TimeStamp = timestamp;
			ByteArray = (byte []) bytes.Clone ();
		}

		public long TimeStamp { get; }

		public byte [] ByteArray { get; }
	}

	public class MidiPacketsEventArgs : EventArgs
	{
		public MidiPacketsEventArgs (MidiPacket [] packets)
		{
			Packets = packets;
		}

		public MidiPacket [] Packets { get; }
	}

	public class MidiEndpoint
	{
		public const string VirtualDeviceName = "Virtual MIDI Device";

		static readonly MidiEndpoint [] sources = { new MidiEndpoint (VirtualDeviceName, null) };
		static readonly MidiEndpoint [] destinations = { new MidiEndpoint (VirtualDeviceName, sources [0]) };

		/// <summary>The source that packets sent to this destination come out of.</summary>
		readonly MidiEndpoint loopsTo;
		/// <summary>The input ports connected to this source.</summary>
		readonly List<MidiPort> connectedPorts = new List<MidiPort> ();

		MidiEndpoint (string name, MidiEndpoint loopsTo)
		{
			Name = name;
			this.loopsTo = loopsTo;
		}

		public string Name { get; }

		public static int SourceCount => sources.Length;

		public static int DestinationCount => destinations.Length;

		public static MidiEndpoint GetSource (int sourceIndex) => sources [sourceIndex];

		public static MidiEndpoint GetDestination (int destinationIndex) => destinations [destinationIndex];

		internal void Connect (MidiPort port)
		{
			lock (connectedPorts)
				connectedPorts.Add (port);
		}

		internal void Receive (MidiPacket [] packets)
		{
			if (loopsTo == null)
				return;
			MidiPort [] ports;
			lock (loopsTo.connectedPorts)
				ports = loopsTo.connectedPorts.ToArray ();
			foreach (var port in ports)
				port.Deliver (packets);
		}
	}

	public class MidiClient
	{
		public MidiClient (string name)
		{
			Name = name;
		}

		public string Name { get; }

		public MidiPort CreateInputPort (string name) => new MidiPort (name);

		public MidiPort CreateOutputPort (string name) => new MidiPort (name);
	}

	public class MidiPort
	{
		internal MidiPort (string name)
		{
			Name = name;
		}

		public string Name { get; }

		public event EventHandler<MidiPacketsEventArgs> MessageReceived;

		public void ConnectSource (MidiEndpoint endpoint) => endpoint.Connect (this);

		public void Send (MidiEndpoint endpoint, MidiPacket [] packets) => endpoint.Receive (packets);

		internal void Deliver (MidiPacket [] packets) => MessageReceived?.Invoke (this, new MidiPacketsEventArgs (packets));
	}

	/// <summary>The network session: no network MIDI here.</summary>
	public class MidiNetworkSession
	{
	}
}
