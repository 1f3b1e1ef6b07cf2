/*
 * Contract for an interactive piano: it exposes its audio engine, key and pedal input, touch-keyed
 * intersection clearing, key highlighting, display and mode toggles, and float values for keys,
 * hammers, dampers and pedals.
 */
using System;
using PianoApp.Services;

namespace PianoApp.Shared.Components
{
    public interface IPiano
    {
        IAudioEngine AudioEngine { get; }

        /// <summary>
        /// Pedal state can only be read here; it changes through the Sustain, Sostenuto and
        /// Softpedal methods.
        /// </summary>
        bool IsSustainDown { get; }
        bool IsSostenutoDown { get; }
        bool IsSoftpedalDown { get; }

        bool IsMusicDeskVisible { get; set; }
        bool IsChairVisible { get; set; }

        bool IsLightingEnabled { get; set; }
        bool IsAutoSustainEnabled { get; set; }
        bool IsMechanicalMode { get; set; }
        bool IsKeyboardPressed { get; }
        bool IsDebugMode { get; set; }
        bool ColoredKeysEnabled { get; set; }
        bool PreferPerPixelLighting { get; set; }
        bool IgnoreGestures { get; set; }

        DateTime LastUpdate { get; }

        void ClearHighlights();
        /// <summary>
        /// Intersections and rays are cleared per touch identifier, so each touch's state can be
        /// dropped on its own.
        /// </summary>
        void ClearIntersections(int touchId);
        void ClearPianoKeyIntersections(int touchId);
        void Initialize();

        // keyboard functions
        void PressKey(int keyNumber, int trackIndex = -1);
        void ReleaseKeys();
        void ReleaseKey(int keyNumber);
        void ReleaseKeyboard();
        void ReleaseDampers();
        void RemoveRay(int touchId);

        // pedals
        void Sustain(bool hold);
        /// <summary>
        /// Each pedal has a boolean overload for simply held or released and a byte overload that
        /// takes a value.
        /// </summary>
        void Sustain(byte value);
        void Softpedal(bool hold);
        void Softpedal(byte value);
        void Sostenuto(bool hold);
        void Sostenuto(byte value);

        bool IsKeyHighlighted(int keyNumber);

        /// <summary>
        /// Lighting takes a track index, while unlighting needs only the key number.
        /// </summary>
        void LightKey(int keyNumber, int trackIndex);
        void UnlightKey(int keyNumber);

        void Show();
        void Hide();

        float GetKeyValue(int pianoKey);
        float GetHammerValue(int pianoKey);
        float GetDamperValue(int pianoKey);
        float GetSostenutoValue();
        float GetSoftpedalValue();
        float GetSustainValue();
    }

    /// <summary>
    /// Names which of the three pedals a PedalStateEventArgs constructor call refers to.
    /// </summary>
    public enum PedalType
    {
        Sustain,
        Sostenuto,
        Softpedal
    }
}
