using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace PianoApp
{
    /// <summary>
    /// Platform service registered for the DependencyService: takes a picked MIDI file into the
    /// "tracks" folder of the app's data folder.
    /// </summary>
    public interface ISimpleAudioFileConverter
    {
        Task Load(FileData file);
    }
}
