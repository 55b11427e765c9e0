// Stand-in for Unity namespaces that the game only names in using lines (Networking, Experimental.UIElements, Serialization).
namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Experimental.UIElements
{
    internal static class NamespaceMarker
    {
    }
}
