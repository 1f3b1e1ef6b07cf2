namespace PianoApp.Models.Music
{
    /// <summary>
    /// Message kinds (the status byte's high nibble) and controller numbers.
    /// </summary>
    public enum TouchOnOffCodes
    {
        NoteOff = 8,
        NoteOn = 9,
        ControlChange = 11,
        SustainOn = 64,
        SostenutoOn = 66,
        SoftpedalOn = 67,
    }
}
