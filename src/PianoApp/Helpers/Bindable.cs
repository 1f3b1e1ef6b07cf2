using System;
using System.Collections.Generic;

namespace PianoApp.Helpers
{
    /// <summary>
    /// The one SetProperty rule of the bindable classes: on a real change the field is written,
    /// the property change is raised, then the callback gets the old and new values.
    /// </summary>
    public static class Bindable
    {
        public static bool SetProperty<T>(ref T field, T value, Action raise, Action<T, T> onChanged)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            var oldValue = field;
            field = value;
            raise();
            onChanged?.Invoke(oldValue, value);
            return true;
        }
    }
}
