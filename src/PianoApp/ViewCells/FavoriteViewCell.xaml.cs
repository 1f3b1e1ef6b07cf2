/*
 * List cell that draws itself on a SkiaSharp canvas declared in its XAML. Any property change on
 * the cell, including the bindable selection flag and selected background colour, asks that canvas
 * to repaint, and painting runs in OnPaintSurface.
 */
using VisualPiano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using PianoApp.Models;
using Newtonsoft.Json;

namespace PianoApp.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to white. It is written through the set-only property below, and its SetValue
        /// call raises PropertyChanged and so a redraw.
        /// </summary>
        public static readonly BindableProperty SelectedItemBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedItemBackgroundColor), typeof(Color), typeof(FavoriteViewCell), defaultValue: Color.White);

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(FavoriteViewCell), defaultValue: false);

        private static readonly SKColor Blue = new SKColor(51, 153, 255);

        public FavoriteViewCell()
        {
            // Subscribed before InitializeComponent, so values applied while the XAML loads also
            // reach Redraw.
            PropertyChanged += (s, e) => this.Redraw();
            InitializeComponent();
        }

        public Color SelectedItemBackgroundColor
        {
            set { base.SetValue(SelectedItemBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Set-only: bindings can push the flag in, while code reads it through IsSelectedProperty.
        /// </summary>
        public bool IsSelected
        {
            set { base.SetValue(IsSelectedProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
        }

        /// <summary>
        /// Paints the canvas again; changes made while the XAML loads come before the canvas
        /// exists and are painted when it gets its size.
        /// </summary>
        void Redraw() => canvasView?.InvalidateSurface();
    }
}
