/*
 * Pairs a language code with a title read from JSON; Artist matches Lang against the culture's
 * two-letter code.
 */
namespace PianoApp.Models
{
    using Newtonsoft.Json;

    public class LocalizedTitle
    {
        string lang;
        string title;

        [JsonProperty("lang")]
        public string Lang { get => lang; set => lang = value; }

        [JsonProperty("title")]
        public string Title { get => title; set => title = value; }
    }
}
