// Stand-in for Xamarin.iOS AudioUnit (the audio unit under a sampler) and for AudioToolbox, CoreAudioKit, CoreGraphics, CoreLocation and ObjCRuntime, whose namespaces the files import but whose members they do not call.
namespace AudioUnit
{
	public class AudioUnit
	{
		public int RenderQuality { get; private set; }

		public void SetRenderQuality (int quality) => RenderQuality = quality;
	}
}

namespace AudioToolbox
{
	static class NamespaceOnly { }
}

namespace CoreAudioKit
{
	static class NamespaceOnly { }
}

namespace CoreGraphics
{
	static class NamespaceOnly { }
}

namespace CoreLocation
{
	static class NamespaceOnly { }
}

namespace ObjCRuntime
{
	static class NamespaceOnly { }
}
