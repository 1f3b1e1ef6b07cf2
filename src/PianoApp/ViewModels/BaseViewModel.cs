/*
 * Abstract base for view models, built on BindableObject so subclasses can declare bindable
 * properties. The second constructor stores the game, audio, MIDI, recorder and settings services
 * in read-only properties. SetProperty forwards to Bindable.SetProperty and raises
 * OnPropertyChanged with the caller's property name.
 */
using System;
using System.Runtime.CompilerServices;
using PianoApp.Helpers;
using PianoApp.Services;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public abstract class BaseViewModel : BindableObject
    {
        /// <summary>
        /// The value is discarded; setting IsBusy only writes a debug message.
        /// </summary>
        public bool IsBusy { set { System.Diagnostics.Debug.WriteLine("NOTE: Eliminate User Interaction Disable + Focus hacks. On Android most of this device scan seems to be pointless"); } }

        /// <summary>
        /// With this constructor, all service properties stay null.
        /// </summary>
        protected BaseViewModel()
        {
        }

        protected BaseViewModel(IPianoGame pianoGame, IAudioEngine audioEngine, IMidiController midiController, IMidiRecorder midiRecorder, ISettings settings)
        {
            PianoGame = pianoGame;
            AudioEngine = audioEngine;
            MidiController = midiController;
            MidiRecorder = midiRecorder;
            Settings = settings;
        }

        protected IPianoGame PianoGame { get; }
        protected IAudioEngine AudioEngine { get; }
        protected IMidiController MidiController { get; }
        protected IMidiRecorder MidiRecorder { get; }
        protected ISettings Settings { get; }

        /// <summary>
        /// CallerMemberName fills in propertyName when the caller is a property setter. onChanged
        /// is passed through unchanged.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action<T, T> onChanged = null)
            => Bindable.SetProperty(ref field, value, () => OnPropertyChanged(propertyName), onChanged);
    }
}
