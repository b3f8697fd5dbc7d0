// Stand-in for the host CMS (Umbraco): namespaces that the plug-in names in a using directive and
// from which it calls nothing.
namespace Umbraco.Core.Dynamics
{
    internal static class NamespacePlaceholder { }
}

namespace Umbraco.Core.ObjectResolution
{
    internal static class NamespacePlaceholder { }
}
