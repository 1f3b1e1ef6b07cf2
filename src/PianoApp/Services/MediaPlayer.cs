/*
 * Coordinates a MIDI player with the UI, score cursors, input port, hardware output and lights as
 * playback starts, pauses, stops and goes idle. OnPlayerStatusChanged reacts to player status: it
 * derives IsPlaying, stops the timer, drives the cursors and input port, sends play or rewind
 * commands to hardware and raises StateChanged. TogglePlayPause and ResetPlayer start transitions.
 * The shared _timeInitialized flag decides both whether progress is reset and how the clock text
 * is formatted.
 */
using Xamarin.Forms;
using System;

using GalaSoft.MvvmLight.Messaging;

using PianoApp.Helpers;
using Commons.Music.Midi;
using System.Threading.Tasks;
using PianoApp.ViewModels;
using PianoApp.Models;

using Midi = Commons.Music.Midi;
using PianoApp.Services.Bluetooth;

namespace PianoApp.Services
{
    public partial class MediaPlayer : BindableObject
    {
        /// <summary>
        /// The constructor is private, so instances can only be created from inside this class.
        /// </summary>
        private MediaPlayer()
        {
        }

        public event EventHandler BackPressed;
        public event EventHandler StateChanged;
        public event EventHandler InitialCounting;

        /// <summary>
        /// This property is write-only and hands the value to SetProgress, which is the same path
        /// the ProgressProperty change handler takes.
        /// </summary>
        public double Progress
        {
            set => SetProgress(value);
        }

        public Command Back
        {
            set => SetProperty(ref _back, value, nameof(Back), this.OnBackChanged);
        }

        /// <summary>
        /// Both the outgoing and the incoming command re-query CanExecute, so controls bound to
        /// either one refresh.
        /// </summary>
        private void OnBackChanged(Command oldValue, Command newValue)
        {
            oldValue?.ChangeCanExecute();
            newValue?.ChangeCanExecute();
        }

        public Command Next
        {
            set => SetProperty(ref _next, value, nameof(Next), this.OnNextChanged);
        }

        private void OnNextChanged(Command oldValue, Command newValue)
        {
            oldValue?.ChangeCanExecute();
            newValue?.ChangeCanExecute();
        }

        public Command Play
        {
            set => SetProperty(ref _play, value, nameof(Play), this.OnPlayChanged);
        }

        private void OnPlayChanged(Command oldValue, Command newValue)
        {
            oldValue?.ChangeCanExecute();
            newValue?.ChangeCanExecute();
        }

        public Command Stop
        {
            set => SetProperty(ref _stop, value, nameof(Stop), this.OnStopChanged);
        }

        private void OnStopChanged(Command oldValue, Command newValue)
        {
            oldValue?.ChangeCanExecute();
            newValue?.ChangeCanExecute();
        }

        /// <summary>
        /// Record can be written once. After a command is stored, every later assignment is
        /// ignored; setting A and then B leaves A.
        /// </summary>
        public Command Record
        {
            get => _record;
            private set
            {
                if (_record != null)
                    return;

                SetProperty(ref _record, value, nameof(Record));
            }
        }

        public bool IsRecording
        {
            set => SetProperty(ref _isRecording, value, nameof(IsRecording), this.OnIsRecordingChanged);
        }

        /// <summary>
        /// Record must already be assigned before IsRecording changes, because this callback
        /// dereferences it.
        /// </summary>
        private void OnIsRecordingChanged(bool oldValue, bool newValue)
        {
            Record.ChangeCanExecute();
        }

        public void Reset()
        {
            ResetProgress();
        }

        static MediaPlayer()
        {
            ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(MediaPlayer),
                defaultValue: 0.0, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    (bindable as MediaPlayer).SetProgress((double)newValue);
                });

            // When a binding clears Play to null, the previous command is written back through the
            // Play setter. Stop works the same way.
            PlayCommandProperty = BindableProperty.Create(nameof(Play), typeof(Command), typeof(MediaPlayer), propertyChanged: (obj, oldValue, newValue) =>
            {
                if (newValue == null)
                {
                    (obj as MediaPlayer).Play = (Command)oldValue;
                }
            });

            StopCommandProperty = BindableProperty.Create(nameof(Stop), typeof(Command), typeof(MediaPlayer), propertyChanged: (obj, oldValue, newValue) =>
            {
                if (newValue == null)
                {
                    (obj as MediaPlayer).Stop = (Command)oldValue;
                }
            });
        }

        /// <summary>
        /// Position is read as ticks. With _timeInitialized set, the text is "-" followed by total
        /// minutes, so 3,900 s gives "-65:00". Otherwise the minutes come from a DateTime and wrap
        /// each hour, so 3,900 s gives "05:00".
        /// </summary>
        private async void OnRemainTimeTimerElapsed(object sender, EventArgs e)
        {
            var currentTime = TimeSpan.FromTicks(_midiPlayer.MidiPlayer.Position);
            var d = new DateTime(currentTime.Ticks);
            CurrentTime = _timeInitialized ? $"-{string.Format("{0:d2}:{1:d2}", (int)currentTime.TotalMinutes, currentTime.Seconds)}" : $"{string.Format("{0:d2}:{1:d2}", d.Minute, d.Second)}";
        }

        private async void OnPlayerStatusChanged(object s, EventArgs e)
        {
            // Under Bluetooth, Forward and Rewind end the handler here, and StateChanged is not
            // raised either.
            if (_settings.IsBluetooth && (_midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Forward || _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Rewind))
                return;

            IsPlaying = _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Forward || _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Rewind;

            if (_settings.IsBluetooth && IsPlaying)
                _midiPlayer.MidiPlayer.PianoInfo = _pianoInfo;

            // In a paused state the cursors freeze and the default input port reopens. Idle and
            // Stopped close the port, stop the cursors and redraw each area from its
            // ExecutionContext.
            if (IsPlaying == false && (_midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Idle || _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Stopped || _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Paused))
            {
                _remainTimeTimer.Stop();

                if (_midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Paused)
                {
                    _contextInfo.ForEach(info => info.Component.Area.Cursor.Pause());
                    _inputSource.OpenPort(_midiConfiguration.DefaultInput);
                }
                else
                {
                    _inputSource.ClosePort();
                    foreach (var info in _contextInfo)
                    {
                        info.Component.Area.Cursor.Stop();
                        info.Component.Area.UpdateContent(info.Component.Area.ExecutionContext);
                    }

                    // Only Idle tears the session down: it disposes the broker, clears the flag,
                    // releases sustain and lights, resets progress and time, and loads an empty
                    // sequence without awaiting it.
                    if (_midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Idle)
                    {
                        (_eventBroker as IDisposable)?.Dispose();
                        _timeInitialized = false;
                        _obdemexControl?.StopSustain();
                        _obdemexControl?.RequestLights(null);

                        ResetProgress();
                        ResetCurrentTime();
                        _ = _midiPlayer.MidiPlayer.Load(MidiPlayer.Empty);
                    }
                }
            }

            if (IsPlaying)
            {
                _messageHub.NoteOnReceived(this, null);

                // The header is _maxRewindHeader + 2 once time is initialized, and 2 otherwise.
                // Reversing on little-endian hosts gives big-endian order everywhere. For a
                // four-byte header of 2 the bytes are 00 00 00 02, so buffer[2] and buffer[3] are
                // 0x00 and 0x02.
                if (_settings.HasHardwareOutput)
                {
                    var header = _timeInitialized ? _maxRewindHeader + 2 : 2;
                    var rewind = _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Rewind;
                    var message = rewind ? MessageConstants.RewindTrackCommand : MessageConstants.PlayTrackCommand;

                    var buffer = BitConverter.GetBytes(header);

                    if (BitConverter.IsLittleEndian)
                        Array.Reverse(buffer);

                    _obdemexControl?.WriteUmp(header, new byte[] { message, 0x00, buffer[2], buffer[3] });
                }

                // Without visualization, InitialCounting is raised 100 ms after counting-on,
                // unless debug mode is on. In that case StateChanged also fires only after this
                // await.
                if (_settings.IsVisualizationEnabled == false)
                {
                    MessagingCenter.Send(this, PlayerMessages.InitialCountingOn);
                    await Task.Delay(100);
                    if (_settings.IsDebugMode == false)
                        InitialCounting?.Invoke(this, EventArgs.Empty);
                }

                _timeInitialized = false;
                _midiPlayer.MidiPlayer.ResumeRenderer();

                // This task is not awaited. It requests lights nine times, 200 ms apart (about 1.8
                // s), while counting-off is sent right away.
                _ = Task.Factory.StartNew(() =>
                {
                    if (_overlayViewModel.IsBlack)
                        _midiPlayer.MidiPlayer.ResetLights();

                    int times = 9;
                    for (int i = 0; i < times; ++i)
                    {
                        _obdemexControl?.RequestLights(null);
                        System.Threading.Thread.Sleep(200);
                    }
                });

                MessagingCenter.Send(this, PlayerMessages.InitialCountingOff);
            }

            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// If no player exists, one is created with a tempo of 1,000,000 microseconds per quarter
        /// note, which is 60 BPM. _pair and _track are nulled, so UpdateConnectionImages must not
        /// run until they are set again.
        /// </summary>
        private void ResetPlayer()
        {
            ResetCurrentTime();
            IsPlaying = false;

            ResetProgress();

            if (_midiPlayer.MidiPlayer == null)
                _midiPlayer.MidiPlayer = new MidiPlayer(MidiEvent.Tempo(1000000), 96);

            _ = _midiPlayer.MidiPlayer.Load(MidiPlayer.Empty);
            _pair = null;
            _track = null;
        }

        /// <summary>
        /// IsPlaying is cleared on both branches. A moving player is paused, and BackPressed fires
        /// only when visualization and debug mode are both off. Otherwise progress resets only if
        /// the clock is uninitialized, and the renderer resumes before Play.
        /// </summary>
        private void TogglePlayPause()
        {
            IsPlaying = false;
            if (_midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Forward || _midiPlayer.MidiPlayer.Status == Midi.MidiPlayerStatus.Rewind)
            {
                _midiPlayer.MidiPlayer.Pause();

                if (_settings.IsVisualizationEnabled == false && _settings.IsDebugMode == false)
                    BackPressed?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (_timeInitialized == false)
                    ResetProgress();
                _timeInitialized = false;

                _obdemexControl?.ResumeRenderer();
                _midiPlayer.MidiPlayer.Play();
            }

            _messageHub.NoteOnReceived(this, null);
        }

        /// <summary>
        /// Bluetooth without a connected piano clears the pair image. Bluetooth with a connected
        /// piano loads it with true. Without Bluetooth it is loaded with null.
        /// </summary>
        private void UpdateConnectionImages()
        {
            if (_settings.IsBluetooth && !_midiPlayer.MidiPlayer.PianoInfo.IsPianoConnected)
            {
                _pair.Source = null;
                _track.Source = this.LoadImage(this, false);
            }
            else if (_settings.IsBluetooth && _midiPlayer.MidiPlayer.PianoInfo.IsPianoConnected)
            {
                _pair.Source = this.LoadImage(this, true);
                _track.Source = this.LoadImage(this);
            }
            else
            {
                _pair.Source = this.LoadImage(this, null);
                _track.Source = this.LoadImage(this);
            }
        }

        /// <summary>
        /// This runs only while no piano is connected. Both counters are saved, and the broadcast
        /// carries _messagesLatencyCount even when a DravevikPianoInfo lowered the producer delay
        /// instead.
        /// </summary>
        private void DecreaseLatency()
        {
            if (_midiPlayer.MidiPlayer.PianoInfo.IsPianoConnected == false)
            {
                if (!(_midiPlayer.MidiPlayer.PianoInfo is DravevikPianoInfo))
                    --_messagesLatencyCount;
                else
                    --_producerNoteDelayCount;
                _settings.MessagesLatency = _messagesLatencyCount;
                _settings.ProducerNoteDelay = _producerNoteDelayCount;
                CalculateLatency();
                MessagingCenter.Send<MediaPlayer, int>(this, PlayerMessages.Latency_Changed, _messagesLatencyCount);
            }
        }

        /// <summary>
        /// The fade runs only when the saved volume is 0. It makes 100 steps of +0.03, one every 50
        /// ms, adding 3.0 over about 5 s.
        /// </summary>
        private async void FadeInVolume(System.Threading.Tasks.Task t)
        {
            if (_settings.Volume == 0)
            {
                for (int i = 0; i < 100; i++)
                {
                    _midiPlayer.MidiPlayer.Volume += 0.03f;
                    await Task.Delay(50);
                }
            }
        }

        private void RequestRecord()
        {
            MessagingCenter.Send(this, PlayerMessages.Record);
        }

    }
}
