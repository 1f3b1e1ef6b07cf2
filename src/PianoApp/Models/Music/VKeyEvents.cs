namespace PianoApp.Models.Music
{
    /// <summary>
    /// Message codes sent to the virtual keyboard's output device.
    /// </summary>
    public enum VKeyEvents
    {
        Down,
        Up,
        DamperPedal,
        SoftPedal,
        SostenutoPedal,
    }
}
