/*
 * Holds the state of MediaPlayer: its commands, progress, recording flag, the services it calls
 * and its latency counters, plus the small interfaces those services are reached through. Progress
 * changes go through Bindable.SetProperty, so a bound view is told only of real changes.
 * CurrentTime and IsPlaying are plain auto-properties with private setters, so nothing here raises
 * a change for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Commons.Music.Midi;
using PianoApp.Helpers;
using PianoApp.Services.Bluetooth;
using Xamarin.Forms;

namespace PianoApp.Services
{
    public partial class MediaPlayer
    {
        public static readonly BindableProperty ProgressProperty;
        public static readonly BindableProperty PlayCommandProperty;
        public static readonly BindableProperty StopCommandProperty;

        Command _back;
        Command _next;
        Command _play;
        Command _stop;
        Command _record;
        bool _isRecording;
        double _progress;

        ISettings _settings;
        IMidiPlayerHolder _midiPlayer;
        PianoInfo _pianoInfo;
        System.Timers.Timer _remainTimeTimer;
        List<IContextInfo> _contextInfo;
        IInputSource _inputSource;
        IMidiConfiguration _midiConfiguration;
        object _eventBroker;
        IObdemexControl _obdemexControl;
        IMessageHub _messageHub;
        int _maxRewindHeader;
        IOverlayViewModel _overlayViewModel;
        /// <summary>
        /// These are Xamarin.Forms Image views, not image sources.
        /// </summary>
        Image _pair;
        Image _track;
        int _messagesLatencyCount;
        int _producerNoteDelayCount;
        bool _timeInitialized;

        public string CurrentTime { get; private set; }

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// The name is passed explicitly because CallerMemberName would otherwise supply
        /// SetProgress instead of Progress.
        /// </summary>
        void SetProgress(double value) => SetProperty(ref _progress, value, nameof(Progress));

        /// <summary>
        /// When progress is already 0, SetProperty's equality check makes this raise nothing.
        /// </summary>
        void ResetProgress() => SetProgress(0);

        /// <summary>
        /// Writes the zero time text directly; as an auto-property it raises no change event.
        /// </summary>
        void ResetCurrentTime() => CurrentTime = "00:00";

        /// <summary>
        /// Nothing in these files reads a latency computed from the two counters.
        /// </summary>
        void CalculateLatency()
        {
        }

        /// <summary>
        /// Returns true only on a real change; onChanged then gets the old and new values after the
        /// change event.
        /// </summary>
        bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action<T, T> onChanged = null) => Bindable.SetProperty(ref field, value, () => OnPropertyChanged(propertyName), onChanged);
    }

    /// <summary>
    /// For this piano the latency is counted as a producer note delay.
    /// </summary>
    public class DravevikPianoInfo : PianoInfo
    {
    }

    /// <summary>
    /// Exposes a MidiPlayer that can be both read and replaced.
    /// </summary>
    public interface IMidiPlayerHolder
    {
        MidiPlayer MidiPlayer { get; set; }
    }

    /// <summary>
    /// A context reaches its sheet cursor through Component, then Area, then Cursor.
    /// </summary>
    public interface IContextInfo
    {
        ISheetComponent Component { get; }
    }

    public interface ISheetComponent
    {
        ISheetArea Area { get; }
    }

    public interface ISheetArea
    {
        ISheetCursor Cursor { get; }
        object ExecutionContext { get; }
        void UpdateContent(object executionContext);
    }

    public interface ISheetCursor
    {
        void Pause();
        void Stop();
    }

    public interface IInputSource
    {
        void OpenPort(string portId);
        void ClosePort();
    }

    public interface IMidiConfiguration
    {
        string DefaultInput { get; }
    }

    /// <summary>
    /// The method has the shape of a NoteOn event handler: a sender plus NoteOnEventArgs.
    /// </summary>
    public interface IMessageHub
    {
        void NoteOnReceived(object sender, NoteOnEventArgs e);
    }

    public interface IOverlayViewModel
    {
        bool IsBlack { get; }
    }

    public static class MediaPlayerImages
    {
        /// <summary>
        /// The connection images are not in these files, so there is no image to load.
        /// </summary>
        public static ImageSource LoadImage(this MediaPlayer player, object sender, bool? connected = null) => null;
    }
}

namespace PianoApp.Services.Bluetooth
{
    /// <summary>
    /// Lights and messages go out as raw bytes, and WriteUmp pairs an int header with the message
    /// bytes.
    /// </summary>
    public interface IObdemexControl
    {
        void StopSustain();
        void RequestLights(byte[] lights);
        void WriteUmp(int header, byte[] message);
        void ResumeRenderer();
    }

    public static class MessageConstants
    {
        public static readonly byte PlayTrackCommand;
        public static readonly byte RewindTrackCommand;
    }
}
