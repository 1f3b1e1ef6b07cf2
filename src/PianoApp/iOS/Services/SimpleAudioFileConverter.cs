using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using PianoApp.ViewModels;

[assembly: Xamarin.Forms.Dependency (typeof (PianoApp.iOS.Services.SimpleAudioFileConverter))]

namespace PianoApp.iOS.Services {
	/// <summary>
	/// Writes a picked MIDI file into the "tracks" folder of the app's data folder, where the
	/// imports are listed from.
	/// </summary>
	public class SimpleAudioFileConverter : ISimpleAudioFileConverter {
		public Task Load (FileData file)
		{
			var target = PathsVM.LocalPath (file.FileName);
			Directory.CreateDirectory (Path.GetDirectoryName (target));
			File.WriteAllBytes (target, file.DataArray);
			return Task.CompletedTask;
		}
	}
}
