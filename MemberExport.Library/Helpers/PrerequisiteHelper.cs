/*
 * Checks that the configured membership provider's full type name is in the supported list, and
 * redirects the current request to a bootstrap page when it is not.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using MemberExport.Library.Types;

namespace MemberExport.Library.Helpers
{
    public class PrerequisiteHelper
    {
        public static void Validate()
        {
            // Test membershipprovider
            if (!IsValidMemberShipProvider())
            {
                HttpContext.Current.Response.Redirect("/umbraco/MemberExport/Bootstrap.aspx");
            }
        }

        private static bool IsValidMemberShipProvider()
        {
            return SingleTon<MemberExport.Library.Config.Configuration>.Instance.SupportedMemberShipProviders.Contains(Membership.Provider.GetType().FullName);
        }
    }
}
