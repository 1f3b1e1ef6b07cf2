/*
 * A settings contract that raises property-change notifications. Some values are write-only: the
 * onboarding date, last track and author, and latency counts. Others are read-only, such as bank,
 * Bluetooth, output, visualization, debug and volume.
 */
using System;
using System.ComponentModel;

namespace PianoApp.Services
{
    public interface ISettings : INotifyPropertyChanged
    {
        DateTime ShowOnboardingUntil { set; }

        string LastTrack { set; }

        string LastAuthor { set; }

        string SelectedBank { get; }

        bool IsBluetooth { get; }

        bool HasHardwareOutput { get; }

        bool IsVisualizationEnabled { get; }

        bool IsDebugMode { get; }

        int MessagesLatency { set; }

        int ProducerNoteDelay { set; }

        float Volume { get; }
    }
}
