/*
 * A generic class with no members, fields or behaviour.
 */
namespace PianoApp.Helpers
{
    public class Filter<T>
    {
    }
}
