// Stand-in for Unity namespaces that src imports but takes no type from (UnityEngine is not on this machine).
// A namespace is only emitted with a type in it, hence the empty internal classes.
namespace UnityEngine.Analytics { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
