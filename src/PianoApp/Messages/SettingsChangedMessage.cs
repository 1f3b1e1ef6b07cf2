namespace PianoApp.Messages
{
    /// <summary>
    /// Carries the one account or analytics setting that changed; the others stay null.
    /// </summary>
    public class SettingsChangedMessage
    {
        public string ClientKey { get; set; }

        public bool? SaveClientKey { get; set; }

        public string ClientSecret { get; set; }

        public bool? SaveClientSecret { get; set; }

        public bool? AllowAnalytics { get; set; }
    }
}
