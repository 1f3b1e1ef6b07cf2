using System;
using System.Globalization;
using System.Linq;
using PianoApp.Models;
using Xamarin.Forms;

namespace PianoApp.Converters
{
    /// <summary>
    /// The converters the XAML names through x:Static.
    /// </summary>
    public static class ValueConverters
    {
        /// <summary>
        /// An image path to its image source; no source for an empty path.
        /// </summary>
        public static readonly IValueConverter ImageConverter = new Converter((value, parameter) => value is string path && path.Length > 0 ? ImageSource.FromFile(path) : null);

        public static readonly IValueConverter TitleConverter = new Converter((value, parameter) => value as string);

        public static readonly IValueConverter ArtistConverter = new Converter((value, parameter) => (value as Artist)?.Name);

        public static readonly IValueConverter DateConverter = new Converter((value, parameter) => value is DateTime date ? date.ToString("d") : null);

        /// <summary>
        /// The parameter lists heights: the first when the value is true, the second when it is false.
        /// </summary>
        public static readonly IValueConverter HeightConverter = new Converter((value, parameter) =>
        {
            var heights = ((string)parameter).Split(',').Select(h => double.Parse(h, CultureInfo.InvariantCulture)).ToArray();
            return new GridLength(value is bool b && b ? heights[0] : heights[1]);
        });

        class Converter : IValueConverter
        {
            readonly Func<object, object, object> convert;

            public Converter(Func<object, object, object> convert) => this.convert = convert;

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(value, parameter);

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }
}
