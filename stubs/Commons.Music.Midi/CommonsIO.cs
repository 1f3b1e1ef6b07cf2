// Stand-in for the Commons.IO namespace: the code here names it in a using but calls nothing in it.
namespace Commons.IO
{
    internal static class NamespaceMarker
    {
    }
}
