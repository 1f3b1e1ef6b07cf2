/*
 * Pairs a MIDIFileResult with a file path URL string.
 */
namespace PianoApp.Messages
{
    public class FileResult
    {
        public MIDIFileResult MIDIFileResult { get; set; }

        public string FilePathURL { get; set; }
    }
}
