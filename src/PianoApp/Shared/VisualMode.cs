/*
 * An enumeration of two modes shared across the app: Visualize and Learn.
 */
namespace PianoApp.Shared
{
    public enum VisualMode
    {
        Visualize,
        Learn
    }
}
