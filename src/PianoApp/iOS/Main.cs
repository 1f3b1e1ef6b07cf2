using UIKit;

namespace PianoApp.iOS {
	public class Application {
		// This is the main entry point of the application.
		static void Main (string[] args)
		{
			// The host creates the class registered as "AppDelegate" and runs it until it quits.
			UIApplication.Main (args, null, "AppDelegate");
		}
	}
}
