/*
 * A disposable contract for sound output. Notes go on and off per channel, and each of the three
 * pedals can be set either as on/off or by a byte value. Reverb has set-only switches with a
 * separate UpdateReverb call, and raw controller events can be sent.
 */
using System;

namespace PianoApp.Services
{
    /// <summary>
    /// The sound output: notes, pedals and controllers reach the platform's sampler.
    /// </summary>
    public interface IAudioEngine : IDisposable
    {
        bool IsReverbEnabled { set; }

        ReverbPreset ReverbMode { set; }

        void NoteOn(byte noteNum, byte velocity, byte channel);

        void NoteOff(byte noteNum, byte channel);

        void Sustain(bool hold);

        void Sustain(byte value);

        void Sostenuto(bool hold);

        void Sostenuto(byte value);

        void Softpedal(bool hold);

        void Softpedal(byte value);

        void MuteAll();

        void ResetControllers();

        void SendControllerEvent(byte controller, byte value, byte channel);

        void UpdateReverb();
    }
}
