/*
 * Lists the reverb choices; Simple is the only one declared.
 */
namespace PianoApp.Services
{
    public enum ReverbPreset
    {
        Simple
    }
}
