/*
 * Declares ResourceHelper in VisualPiano.Helpers as a public class with no members.
 */
using Xamarin.Forms;

namespace VisualPiano.Helpers
{
public class ResourceHelper
{
}
}
