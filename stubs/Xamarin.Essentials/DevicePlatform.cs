// Stand-in for Xamarin.Essentials DevicePlatform: the platforms the app compares against.
namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Android,
        iOS
    }
}
