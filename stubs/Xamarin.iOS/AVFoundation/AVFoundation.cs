// Stand-in for Xamarin.iOS AVFoundation audio: the session, the engine with its nodes, and the sampler, which writes one line per message it gets.
using System;
using System.Collections.Generic;
using System.IO;
using Foundation;

namespace AVFoundation
{
	public enum AVAudioSessionCategory
	{
		Playback
	}

	public class AVAudioSession : NSObject
	{
		static readonly AVAudioSession shared = new AVAudioSession ();

		public static AVAudioSession SharedInstance () => shared;

		public AVAudioSessionCategory Category { get; private set; }

		public bool Active { get; private set; }

		public NSError SetCategory (AVAudioSessionCategory category)
		{
			Category = category;
			return null;
		}

		public bool SetActive (bool beActive, out NSError outError)
		{
			Active = beActive;
			outError = null;
			return true;
		}
	}

	public class AVAudioFormat : NSObject
	{
	}

	public class AVAudioNode : NSObject
	{
		public AVAudioFormat GetBusOutputFormat (int bus) => new AVAudioFormat ();
	}

	public class AVAudioOutputNode : AVAudioNode
	{
	}

	public class AVAudioMixerNode : AVAudioNode
	{
	}

	public class AVAudioEngine : NSObject
	{
		readonly List<AVAudioNode> attached = new List<AVAudioNode> ();

		public AVAudioOutputNode OutputNode { get; } = new AVAudioOutputNode ();

		public AVAudioMixerNode MainMixerNode { get; } = new AVAudioMixerNode ();

		public bool Running { get; private set; }

		bool disposed;

		protected override void Dispose (bool disposing) => disposed = true;

		public void AttachNode (AVAudioNode node)
		{
			if (!attached.Contains (node))
				attached.Add (node);
		}

		/// <summary>Nothing is rendered here, so a connection carries no sound anywhere.</summary>
		public void Connect (AVAudioNode sourceNode, AVAudioNode targetNode, AVAudioFormat format)
		{
		}

		/// <summary>A disposed engine has let go of its native object, so starting it throws.</summary>
		public bool StartAndReturnError (out NSError outError)
		{
			if (disposed)
				throw new ObjectDisposedException (nameof (AVAudioEngine));
			outError = null;
			return Running = true;
		}

		public void Pause () => Running = false;

		public void Stop () => Running = false;
	}

	public class AVAudioUnit : AVAudioNode
	{
		public AudioUnit.AudioUnit AudioUnit { get; } = new AudioUnit.AudioUnit ();
	}

	public class AVAudioUnitReverb : AVAudioUnit
	{
	}

	/// <summary>The sampler: each note or controller message it gets is written as one line to standard output.</summary>
	public class AVAudioUnitSampler : AVAudioUnit
	{
		public bool LoadSoundBank (NSUrl bankUrl, byte program, byte bankMSB, byte bankLSB, out NSError outError)
		{
			outError = File.Exists (bankUrl.Path) ? null : new NSError ("NSCocoaErrorDomain", 260);
			return outError == null;
		}

		public void StartNote (byte note, byte withVelocity, byte onChannel)
			=> Console.WriteLine ($"Sampler: note on {note}, velocity {withVelocity}, channel {onChannel}");

		public void StopNote (byte note, byte onChannel)
			=> Console.WriteLine ($"Sampler: note off {note}, channel {onChannel}");

		public void SendController (byte controller, byte withValue, byte onChannel)
			=> Console.WriteLine ($"Sampler: controller {controller}, value {withValue}, channel {onChannel}");
	}
}
