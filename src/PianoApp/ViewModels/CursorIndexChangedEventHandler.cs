/*
 * Declares the handler signature for cursor-index change events.
 */
namespace PianoApp.ViewModels
{
    public delegate void CursorIndexChangedEventHandler(object sender, CursorIndexChangedEventArgs e);
}
