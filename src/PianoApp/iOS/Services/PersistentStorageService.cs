using System;

[assembly: Xamarin.Forms.Dependency (typeof (PianoApp.iOS.Services.PersistentStorageService))]

namespace PianoApp.iOS.Services {
	/// <summary>
	/// The app's data folder: the one named by PIANOAPP_DATA, else the local application-data
	/// folder, as the preferences use.
	/// </summary>
	public class PersistentStorageService : IPersistentStorageService {
		public string GetRootPath ()
		{
			var folder = Environment.GetEnvironmentVariable ("PIANOAPP_DATA");
			return string.IsNullOrEmpty (folder) ? Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData) : folder;
		}
	}
}
