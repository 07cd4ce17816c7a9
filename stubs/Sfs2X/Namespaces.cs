// Stand-in for the SmartFoxServer 2X client API: namespaces the scripts import without using any of their members.
namespace Sfs2X.Logging { internal static class NamespaceMarker { } }
namespace Sfs2X.Exceptions { internal static class NamespaceMarker { } }
namespace Sfs2X.Protocol.Serialization { internal static class NamespaceMarker { } }
namespace Sfs2X.Entities.Variables { internal static class NamespaceMarker { } }
