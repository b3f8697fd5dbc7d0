/*
 * Builds a CSS rule pointing the tree folder sprite at an image under the plugin's tree folder.
 */
namespace MemberExport.Library.Helpers
{
    public class TreeHelper
    {
        public static string FormatCustomTreeImage(string imageFile)
        {
            return string.Format(".sprTreeFolder {{ background-image: url('../../plugins/membertableexport/tree/{0}') !important; }}", imageFile);
        }
    }
}
