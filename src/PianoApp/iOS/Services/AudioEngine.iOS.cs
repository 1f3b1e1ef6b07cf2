/*
 * Plays piano sounds on iOS through an AVAudioEngine whose sampler loads a SoundFont from the app
 * bundle and feeds the main mixer. The constructor sets the shared audio session to playback,
 * builds and starts the engine, then registers observers that restart the engine when the app
 * becomes active and pause it when the app resigns active. Note methods pass the given channel to
 * the sampler, while pedal and reset messages use channel 0. Dispose stops and releases the engine
 * and sampler and removes both observers.
 */
using System;

using Foundation;
using UIKit;
using AVFoundation;
using AudioUnit;

using PianoApp.Services;

namespace PianoApp.iOS.Services {
	public class AudioEngine : NSObject, IAudioEngine {
		bool reverbEnabled;
		ReverbPreset reverbMode;
		int i;

		/// <summary>
		/// MIDI control-change numbers: 64 sustain, 66 sostenuto, 67 soft pedal, 120 all sound off,
		/// 121 reset all controllers.
		/// </summary>
		const byte
		CTL_SUSTAIN      = 64,
		CTL_SOSTENUTO    = 66,
		CTL_SOFTPEDAL    = 67,
		CTL_MUTEALL      = 120,
		CTL_RESET        = 121;
		

		AVAudioEngine engine;
		AVAudioUnitSampler sampler;
		AVAudioUnitReverb reverb;
		NSObject didBecomeActiveObserver, willResignActiveObserver;

		public AudioEngine (bool reverb)
		{
			SetupAudioSession ();
			SetupAudioEngine ();
			AddObservers ();
		}

		public bool IsReverbEnabled {
			set {
				if ((reverbEnabled = value) && reverb != null)
					engine.AttachNode (reverb);
			}
		}

		public ReverbPreset ReverbMode {
			set {
				reverbMode = value;
				
			}
		}

		void SetupAudioSession()
		{
			var audioSession = AVAudioSession.SharedInstance();
			NSError error = null;
			// A failure here throws, so the constructor fails before the engine is built.
			error = audioSession.SetCategory (AVAudioSessionCategory.Playback);
			if (error != null)
				throw new Exception(error.Description);
			audioSession.SetActive(true, out error);
			if (error != null)
				throw new Exception(error.Description);
		}

		void SetupAudioEngine()
		{
			engine = new AVAudioEngine();
			sampler = new AVAudioUnitSampler();
			engine.AttachNode(sampler);

			using (var output = engine.OutputNode) {
				var mainMixer = engine.MainMixerNode;
				// The sampler is connected to the main mixer using the format of the output node's
				// bus 0.
				var format = output.GetBusOutputFormat (0);
				engine.Connect(sampler, mainMixer, format);
			}

			sampler.AudioUnit.SetRenderQuality (96);
			var url = NSBundle.MainBundle.BundleUrl.Append ("piano1.v1.1.sf2", false);
			sampler.LoadSoundBank (url, 0, 0, 0, out NSError loadError);

			NSError error;
			engine.StartAndReturnError (out error);
			if (error != null)
				throw new Exception (error.Description);
		}

		void AddObservers ()
		{
			// A restart error is thrown from inside the notification handler, not from the
			// constructor.
			didBecomeActiveObserver = UIApplication.Notifications.ObserveDidBecomeActive ((sender, e) => {
				NSError error;
				engine.StartAndReturnError (out error);

				if (error != null)
					throw new Exception (error.Description);
			});

			willResignActiveObserver = UIApplication.Notifications.ObserveWillResignActive ((sender, e) => {
				engine.Pause();
			});
		}

		void RemoveObservers()
		{
			NSNotificationCenter.DefaultCenter.RemoveObserver (didBecomeActiveObserver);
			NSNotificationCenter.DefaultCenter.RemoveObserver (willResignActiveObserver);
		}

		public void SendControllerEvent (byte controller, byte value, byte channel)
		{
			// Calls made before the sampler exists are dropped.
			if (sampler == null)
				return;
			sampler.SendController (controller, value, channel);
		}

		public void Sustain (byte value)
		{
			SendControllerEvent (CTL_SUSTAIN, value, 0);
		}
		public void Sustain(bool hold)
		{
			// MIDI reads pedal values of 64 or more as down, so true maps to 64 and false to 0.
			Sustain(hold ? (byte)64 : (byte)0);
		}

		public void Sostenuto(bool hold)
		{
			Sostenuto(hold ? (byte)64 : (byte)0);
		}
		public void Sostenuto(byte value)
		{
			SendControllerEvent (CTL_SOSTENUTO, value, 0);
		}

		public void Softpedal(bool hold)
		{
			Softpedal(hold ? (byte)64 : (byte)0);
		}
		public void Softpedal(byte value)
		{
			SendControllerEvent (CTL_SOFTPEDAL, value, 0);
		}

		public void NoteOn (byte noteNum, byte velocity, byte channel)
		{
			if (sampler != null)
				sampler.StartNote (noteNum, velocity, channel);
		}

		public void NoteOff (byte noteNum, byte channel)
		{
			if (sampler != null)
				sampler.StopNote (noteNum, channel);
		}

		public void MuteAll ()
		{
			if (sampler != null)
				sampler.SendController (CTL_MUTEALL, 0, 0);
		}

		public void ResetControllers()
		{
			if (sampler != null)
				sampler.SendController (CTL_RESET, 0, 0);
		}

		public void Dispose()
		{
			// Engine and sampler are created together in SetupAudioEngine, so the engine check
			// covers both.
			if (engine != null)
			{
				engine.Stop ();
				engine.Dispose();
				sampler.Dispose();
			}

			RemoveObservers ();

			GC.SuppressFinalize(this);
		}

		public void UpdateReverb ()
		{
		}
	}
}
