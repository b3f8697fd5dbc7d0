// Stand-in for the host CMS (Umbraco): names the area of a plug-in's controller, the {area} of
// its back-office route (umbraco/backoffice/{area}/{controller}/{action}/{id}).
using System;

namespace Umbraco.Web.Mvc
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginControllerAttribute : Attribute
    {
        public PluginControllerAttribute(string areaName)
        {
            AreaName = areaName;
        }

        public string AreaName { get; }
    }
}
