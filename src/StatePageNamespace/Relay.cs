using GalaSoft.MvvmLight;

namespace StatePageNamespace
{
    /// <summary>
    /// The player's state that the main page's layout and triggers bind to.
    /// </summary>
    public class Relay : ObservableObject
    {
        bool isKeyboardHidden;
        bool isPlaying;
        bool showFullScreen;

        public bool IsKeyboardHidden { get => isKeyboardHidden; set => Set(ref isKeyboardHidden, value); }
        public bool IsPlaying { get => isPlaying; set => Set(ref isPlaying, value); }
        public bool ShowFullScreen { get => showFullScreen; set => Set(ref showFullScreen, value); }
    }
}
