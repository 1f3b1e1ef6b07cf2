// Stand-in for Xamarin.iOS Foundation NSUserDefaults: values kept in memory for the run.
using System.Collections.Concurrent;

namespace Foundation
{
	public class NSUserDefaults : NSObject
	{
		readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object> ();

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults ();

		public bool BoolForKey (string defaultName) => values.TryGetValue (defaultName, out var value) && value is bool b && b;

		public void SetBool (bool value, string defaultName) => values [defaultName] = value;

		/// <summary>Nothing is written anywhere: the values live as long as the run.</summary>
		public bool Synchronize () => true;
	}
}
