using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency (typeof (PianoApp.iOS.Services.SimpleAudioFileConverter))]

namespace PianoApp.iOS.Services {
	/// <summary>
	/// Writes a picked MIDI file into the "tracks" folder of the app's data folder, where the
	/// imports are listed from.
	/// </summary>
	public class SimpleAudioFileConverter : ISimpleAudioFileConverter {
		public Task Load (FileData file)
		{
			var folder = Directory.CreateDirectory (Path.Combine (DependencyService.Get<IPersistentStorageService> ().GetRootPath (), "tracks"));
			File.WriteAllBytes (Path.Combine (folder.FullName, file.FileName), file.DataArray);
			return Task.CompletedTask;
		}
	}
}
