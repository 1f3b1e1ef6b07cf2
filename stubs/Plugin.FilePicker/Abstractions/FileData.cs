// Stand-in for Plugin.FilePicker.Abstractions FileData: a picked file's name and its bytes, read when it is picked.
using System.IO;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FileName = Path.GetFileName(filePath);
            DataArray = File.ReadAllBytes(filePath);
        }

        public string FileName { get; }

        public byte[] DataArray { get; }
    }
}
