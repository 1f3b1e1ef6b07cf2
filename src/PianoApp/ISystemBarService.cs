/*
 * A platform contract with one method, Hide, taking no arguments.
 */
namespace PianoApp
{
    public interface ISystemBarService
    {
        void Hide();
    }
}
