namespace PianoApp.Messages
{
    /// <summary>
    /// Where an imported file came from; MainPage.OnImportFile reads its path and track by this.
    /// </summary>
    public enum ImportType
    {
        Midi,
        File,
        Url,
        MidiUrl,
        MidiView
    }
}
