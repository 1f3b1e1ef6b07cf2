/*
 * Holds a light position and an enabled flag as bindable values and raises Updated when they
 * change. Coordinate changes smaller than 0.1 are ignored, while any change to Enabled is
 * reported.
 */
using System;
using Xamarin.Forms;

namespace PianoApp.Models
{
    public partial class DirectionalLight : BindableObject
    {
        public float X
        {
            get => _x;
            set => SetProperty(ref _x, value, nameof(X), this.OnXChanged);
        }

        /// <summary>
        /// The field is already stored when this runs, so small steps add up without notice. For
        /// example, 1.00 to 1.05 and then 1.05 to 1.10 raise nothing, but 1.0 to 1.2 raises
        /// Updated.
        /// </summary>
        private void OnXChanged(float oldValue, float newValue)
        {
            if (Math.Abs(newValue - oldValue) < 0.1)
                return;

            Updated?.Invoke(this, EventArgs.Empty);
        }

        public float Y
        {
            get => _y;
            set => SetProperty(ref _y, value, nameof(Y), this.OnYChanged);
        }

        private void OnYChanged(float oldValue, float newValue)
        {
            if (Math.Abs(newValue - oldValue) < 0.1)
                return;

            Updated?.Invoke(this, EventArgs.Empty);
        }

        public float Z
        {
            get => _z;
            set => SetProperty(ref _z, value, nameof(Z), this.OnZChanged);
        }

        private void OnZChanged(float oldValue, float newValue)
        {
            if (Math.Abs(newValue - oldValue) < 0.1)
                return;

            Updated?.Invoke(this, EventArgs.Empty);
        }

        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value, nameof(Enabled), this.OnEnabledChanged);
        }

        /// <summary>
        /// Enabled has no threshold, so every real change is reported.
        /// </summary>
        private void OnEnabledChanged(bool oldValue, bool newValue)
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The propertyChanged handlers are empty, so these registrations raise no Updated
        /// themselves; that comes only from the setter callbacks.
        /// </summary>
        static DirectionalLight()
        {
            XProperty = BindableProperty.Create(nameof(X), typeof(float), typeof(DirectionalLight),
    defaultValue: 0f, propertyChanged: (obj, oldValue, newValue) =>
    {
    });

            YProperty = BindableProperty.Create(nameof(Y), typeof(float), typeof(DirectionalLight),
    defaultValue: 0f, propertyChanged: (obj, oldValue, newValue) =>
    {
    });

            ZProperty = BindableProperty.Create(nameof(Z), typeof(float), typeof(DirectionalLight),
        defaultValue: 0f, propertyChanged: (obj, oldValue, newValue) =>
        {
        });

            EnabledProperty = BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(DirectionalLight),
    defaultValue: false, propertyChanged: (obj, oldValue, newValue) =>
    {
    });
        }
    }
}
