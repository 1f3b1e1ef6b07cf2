/*
 * XAML markup extension that uses its Text as a key into the Strings resources for
 * Strings.Culture, returns the key itself when no entry exists, and returns an empty string when
 * Text is null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PianoApp
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private string text;
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (this.text == null)
            {
                return string.Empty;
            }

            return Strings.ResourceManager.GetString(this.text, Strings.Culture) ?? this.text;
        }
    }
}
