// Stand-in for the host CMS (Umbraco): the older API's global settings and tree actions.
using System.Security;
using System.Web;

namespace umbraco
{
    public static class GlobalSettings
    {
        // The back office's path.
        public static string Path => "/umbraco";

        // The highest ASP.NET hosting permission level the application is granted.
        public static AspNetHostingPermissionLevel ApplicationTrustLevel
        {
            get
            {
                foreach (var level in new[] { AspNetHostingPermissionLevel.Unrestricted, AspNetHostingPermissionLevel.High, AspNetHostingPermissionLevel.Medium, AspNetHostingPermissionLevel.Low, AspNetHostingPermissionLevel.Minimal })
                {
                    try
                    {
                        new AspNetHostingPermission(level).Demand();
                        return level;
                    }
                    catch (SecurityException)
                    {
                    }
                }
                return AspNetHostingPermissionLevel.None;
            }
        }
    }
}

namespace umbraco.BusinessLogic.Actions
{
    public interface IAction
    {
        string Alias { get; }
    }

    public class ActionDelete : IAction
    {
        public string Alias => "delete";
    }
}
