/*
 * The bindable properties, backing fields and Updated event of DirectionalLight. The SetProperty
 * helper hands off to Bindable.SetProperty, so OnPropertyChanged fires only when the value really
 * changes.
 */
using System;
using System.Runtime.CompilerServices;
using PianoApp.Helpers;
using Xamarin.Forms;

namespace PianoApp.Models
{
    public partial class DirectionalLight
    {
        public static readonly BindableProperty XProperty;
        public static readonly BindableProperty YProperty;
        public static readonly BindableProperty ZProperty;
        public static readonly BindableProperty EnabledProperty;

        float _x;
        float _y;
        float _z;
        bool _enabled;

        public event EventHandler Updated;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, so a setter can call
        /// SetProperty(ref _x, value) without naming itself.
        /// </summary>
        bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action<T, T> onChanged = null) => Bindable.SetProperty(ref field, value, () => OnPropertyChanged(propertyName), onChanged);
    }
}
