// Stand-in for the host CMS (Umbraco): namespaces that the plug-in names in a using directive and
// from which it calls nothing.
namespace Umbraco.Web.Editors
{
    internal static class NamespacePlaceholder { }
}

namespace Umbraco.Web.Models.ContentEditing
{
    internal static class NamespacePlaceholder { }
}
