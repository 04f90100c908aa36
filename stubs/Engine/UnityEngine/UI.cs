// Stand-in for the namespace UnityEngine.UI: six game files name it in a using directive but use
// none of its types, so it holds only this marker that makes the namespace exist.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}
