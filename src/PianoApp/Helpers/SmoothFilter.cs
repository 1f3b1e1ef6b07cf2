/*
 * Declares a float specialization of Filter that adds no members of its own.
 */
namespace PianoApp.Helpers
{
    public class SmoothFilter : Filter<float>
    {
    }
}
