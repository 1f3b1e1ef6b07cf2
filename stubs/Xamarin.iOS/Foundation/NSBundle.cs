// Stand-in for Xamarin.iOS Foundation NSBundle and NSUrl: the app bundle is the folder the program runs from.
using System;
using System.IO;

namespace Foundation
{
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle ();

		public NSUrl BundleUrl => new NSUrl (AppContext.BaseDirectory);
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string path)
		{
			Path = path;
		}

		public string Path { get; }

		public NSUrl Append (string pathComponent, bool isDirectory) => new NSUrl (System.IO.Path.Combine (Path, pathComponent));

		public override string ToString () => "file://" + Path;
	}
}
