using Newtonsoft.Json;

namespace PianoApp.Services
{
    /// <summary>
    /// Setting values are kept as JSON text.
    /// </summary>
    public static class Serializer
    {
        public static string Serialize<T>(T value) => JsonConvert.SerializeObject(value);

        public static T Deserialize<T>(string text) => JsonConvert.DeserializeObject<T>(text);
    }
}
