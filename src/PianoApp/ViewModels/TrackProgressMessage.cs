using GalaSoft.MvvmLight;
using PianoApp.Services;

namespace PianoApp.ViewModels
{
    /// <summary>
    /// One step of a long task: the fraction done, the step count and the status line.
    /// </summary>
    public class TrackProgressMessage
    {
        public double Progress { get; set; }
        public int ProgressMax { get; set; }
        public int ProgressValue { get; set; }
        public string StatusText { get; set; }
    }
}
