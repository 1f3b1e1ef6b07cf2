using PianoApp.Behaviours;
using Xamarin.Forms;

namespace PianoApp.Behaviors
{
    /// <summary>
    /// Holds the playback manager and the view it plays on, for the grid it is attached to.
    /// </summary>
    public class PlaybackManagerBehavior : BehaviorBase<Grid>
    {
        public static readonly BindableProperty ManagerProperty = BindableProperty.Create(nameof(Manager), typeof(object), typeof(PlaybackManagerBehavior));

        public static readonly BindableProperty ManagerParentProperty = BindableProperty.Create(nameof(ManagerParent), typeof(View), typeof(PlaybackManagerBehavior));

        public object Manager
        {
            get => GetValue(ManagerProperty);
            set => SetValue(ManagerProperty, value);
        }

        public View ManagerParent
        {
            get => (View)GetValue(ManagerParentProperty);
            set => SetValue(ManagerParentProperty, value);
        }
    }
}
