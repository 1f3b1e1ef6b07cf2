/*
 * Provides the iOS IBaseUrl implementation, which adds no members.
 */
using PianoApp.Services;

namespace PianoApp.iOS.Services {
	public class BaseUrl : IBaseUrl {
		public BaseUrl ()
		{
		}
	}
}
