// Stand-in for SkiaSharp.Views.Forms SKCanvasView: a Forms view that paints a raster SKSurface of its size and raises PaintSurface.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public static readonly BindableProperty IgnorePixelScalingProperty =
            BindableProperty.Create(nameof(IgnorePixelScaling), typeof(bool), typeof(SKCanvasView), false);

        // The view paints itself, so it is ready for layout as its own renderer would make it.
        public SKCanvasView()
        {
            IsPlatformEnabled = true;
        }

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        // One point is one pixel here, so the value is kept but changes nothing.
        public bool IgnorePixelScaling
        {
            get => (bool)GetValue(IgnorePixelScalingProperty);
            set => SetValue(IgnorePixelScalingProperty, value);
        }

        // Paints a new surface of the view's size; a view without a size yet is not painted.
        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0)
                return;

            var info = new SKImageInfo((int)Width, (int)Height);
            using (var surface = SKSurface.Create(info))
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }

        // A new size needs a new surface, so the view is painted again.
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
