/*
 * Draws SkiaSharp circles, one for each point in the nested coordinates collection, sized,
 * coloured and stroked from bindable properties. Every property change handler ends in Refresh,
 * which only invalidates the canvas surface, and the drawing itself happens later in
 * OnPaintSurface. Incoming Source arrays are copied into the buffer returned by GetKeyStates
 * rather than kept as is. Elements, Reset and, while Source is null, Randomize all route values
 * through that same copy. Circles is the only property that also calls UpdateValues before
 * repainting.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MusicVisualizer : ContentView
    {
        public MusicVisualizer()
        {
            InitializeComponent();
        }

        #region BindableProperties
        public static readonly BindableProperty InnerRadiusProperty = BindableProperty.Create(nameof(InnerRadius), typeof(float), typeof(MusicVisualizer), 0f,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnInnerRadiusChanged((float)oldValue, (float)newValue));

        public static readonly BindableProperty OuterRadiusProperty = BindableProperty.Create(nameof(OuterRadius), typeof(float), typeof(MusicVisualizer), 0f,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnOuterRadiusChanged((float)oldValue, (float)newValue));

        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(float), typeof(MusicVisualizer), 0f,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnStrokeThicknessChanged((float)oldValue, (float)newValue));

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(MusicVisualizer), Color.Default,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnColorChanged((Color)oldValue, (Color)newValue));

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(float[]), typeof(MusicVisualizer), null,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnSourceChanged((float[])oldValue, (float[])newValue));

        public static readonly BindableProperty ElementsProperty = BindableProperty.Create(nameof(Elements), typeof(int), typeof(MusicVisualizer), 0,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnElementsChanged((int)oldValue, (int)newValue));

        public static readonly BindableProperty CirclesProperty = BindableProperty.Create(nameof(Circles), typeof(int), typeof(MusicVisualizer), 0,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnCirclesChanged((int)oldValue, (int)newValue));

        public static readonly BindableProperty CircleMarginProperty = BindableProperty.Create(nameof(CircleMargin), typeof(float), typeof(MusicVisualizer), 0f,
            propertyChanged: (obj, oldValue, newValue) => ((MusicVisualizer)obj).OnCircleMarginChanged((float)oldValue, (float)newValue));

        public float InnerRadius
        {
            get
            {
                return (float)GetValue(InnerRadiusProperty);
            }
            set
            {
                SetValue(InnerRadiusProperty, value);
            }
        }

        private void OnInnerRadiusChanged(float oldValue, float newValue)
        {
            Refresh();
        }

        public float OuterRadius
        {
            get
            {
                return (float)GetValue(OuterRadiusProperty);
            }
            set
            {
                SetValue(OuterRadiusProperty, value);
            }
        }

        private void OnOuterRadiusChanged(float oldValue, float newValue)
        {
            Refresh();
        }

        public float StrokeThickness
        {
            get
            {
                return (float)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        private void OnStrokeThicknessChanged(float oldValue, float newValue)
        {
            Refresh();
        }

        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        private void OnColorChanged(Color oldValue, Color newValue)
        {
            Refresh();
        }

        /// <summary>
        /// Copies only as many entries as the shorter of the two arrays, so a longer Source is
        /// truncated and a shorter one leaves the rest of the buffer unchanged; a null array skips
        /// the copy and only repaints.
        /// </summary>
        private void OnSourceChanged(float[] oldKeyStates, float[] newKeyStates)
        {
            if (newKeyStates != null)
            {
                Array.Copy(newKeyStates, GetKeyStates(coordinates.Count), Math.Min(GetKeyStates(coordinates.Count).Length, newKeyStates.Length));
            }

            Refresh();
        }

        public float[] Source
        {
            get
            {
                return (float[])GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        public int Elements
        {
            get
            {
                return (int)GetValue(ElementsProperty);
            }
            set
            {
                SetValue(ElementsProperty, value);
            }
        }

        private void OnElementsChanged(int oldValue, int newValue)
        {
            // Sends the buffer for the new element count through OnSourceChanged, which copies it
            // into the buffer sized by coordinates.Count; Source itself is not reassigned.
            OnSourceChanged(null, GetKeyStates(newValue));
            Refresh();
        }

        public int Circles
        {
            get
            {
                return (int)GetValue(CirclesProperty);
            }
            set
            {
                SetValue(CirclesProperty, value);
            }
        }

        void OnCirclesChanged(int oldValue, int newValue)
        {
            // UpdateValues runs first so its results are in place before the surface is
            // invalidated.
            UpdateValues();
            Refresh();
        }

        public void Refresh()
        {
            // Only schedules a repaint; OnPaintSurface does the drawing when the canvas view next
            // paints.
            canvas.InvalidateSurface();
        }

        public float CircleMargin
        {
            get
            {
                return (float)GetValue(CircleMarginProperty);
            }
            set
            {
                SetValue(CircleMarginProperty, value);
            }
        }

        void OnCircleMarginChanged(float oldValue, float newValue)
        {
            Refresh();
        }

        public float this[int index]
        {
            // Writes straight into the existing Source array, which does not raise
            // SourceProperty's change callback, so callers must call Refresh themselves, as
            // Randomize does. A null Source or an index at or past its length is ignored.
            set
            {
                if (Source != null && index < Source.Length)
                    Source[index] = value;
            }
        }

        protected override void InvalidateLayout()
        {
            // Repaints on layout invalidation, since circle radii scale with the canvas pixel
            // width.
            base.InvalidateLayout();
            Refresh();
        }
        #endregion

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // A view with no size yet has nothing to draw into, so painting is skipped.
            if (Width <= 0 || Height <= 0)
                return;

            var info = e.Info;
            var surface = e.Surface;
            // This local canvas comes from the paint event and shadows the canvas field that
            // Refresh uses.
            var canvas = surface.Canvas;

            canvas.Clear();

            // One paint serves all circles; its style and width change during each iteration and
            // are restored at its end.
            using var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = Color.ToSKColor(),
                StrokeCap = SKStrokeCap.Round,
                StrokeMiter = StrokeThickness / 2,
                StrokeWidth = StrokeThickness,
            };

            using (var skCircle = new SKPath())
            {
                foreach (var ring in coordinates)
                {
                    foreach (var circle in ring)
                    {
                        // Scale is canvas pixel width divided by Circles/100, and the larger of
                        // the two radii is used. For example, with Circles 200 and a 400 pixel
                        // wide canvas, div is 2 and scale is 200, so OuterRadius 0.1 and
                        // StrokeThickness 4 give 0.1 × 200 − 4 = 16 pixels.
                        var div = Circles / 100f;
                        var scale = info.Width / div;
                        var radius = Math.Max(OuterRadius * scale, InnerRadius * scale) - StrokeThickness;
                        // An arc starting at 180 degrees with a 360 degree sweep adds a full
                        // circle centred on the point.
                        skCircle.AddArc(new SKRect(circle.X - radius, circle.Y - radius, radius + circle.X, radius + circle.Y), 180f, 360);
                        // Each circle is drawn three times: at the stroke width, as a zero-width
                        // hairline, then filled.
                        canvas.DrawPath(skCircle, paint);
                        paint.StrokeWidth = 0;
                        canvas.DrawPath(skCircle, paint);
                        paint.Style = SKPaintStyle.Fill;
                        canvas.DrawPath(skCircle, paint);
                        // Clearing the path keeps only the current circle in it; otherwise every
                        // later draw would repeat all earlier circles.
                        skCircle.Reset();
                        paint.Style = SKPaintStyle.Stroke;
                        paint.StrokeWidth = StrokeThickness; // Reset.

                    }
                }
            }
        }

        public void Reset()
        {
            // Assigning a new zero-filled array of length Elements changes Source's reference, so
            // OnSourceChanged runs and copies the zeros into the key-state buffer.
            Source = new float[Elements];
            Refresh();
        }

        internal void Randomize()
        {
            foreach (var item in coordinates)
            {
                foreach (var coordinate in item)
                {
                    // With Source set, each point gets a random value through the indexer at the
                    // index GetKeyIndex returns; the indexer does not notify, hence the Refresh at
                    // the end.
                    if (Source != null)
                    {
                        this[GetKeyIndex(coordinate)] = (float)r.NextDouble();
                    }
                    else
                    {
                        // Source is not assigned here, so while it stays null this branch runs for
                        // every point, repeating the same buffer copy.
                        OnSourceChanged(null, GetKeyStates(coordinates.Count));
                    }
                    
                }
            }

            Refresh();
        }
    }
}
