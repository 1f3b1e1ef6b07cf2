/*
 * An interface with no members, usable only as a marker type.
 */
namespace PianoApp.Services
{
    public interface IBaseUrl
    {
    }
}
