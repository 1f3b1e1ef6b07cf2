// Stand-in for Plugin.FilePicker CrossFilePicker: the picked file is the one named by the environment variable PIANOAPP_PICK_FILE; unset means the pick was cancelled.
using System;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        // Null, like a cancelled pick, when no file is named.
        public Task<FileData> PickFile()
        {
            var path = Environment.GetEnvironmentVariable("PIANOAPP_PICK_FILE");
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileData(path));
        }
    }
}
