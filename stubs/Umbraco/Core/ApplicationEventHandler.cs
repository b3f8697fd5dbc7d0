// Stand-in for the host CMS (Umbraco): the older API's start-up handler base and application base.
// The host does not start handlers of the older API (the plug-in's composer starts its handler).
using System.Web;

namespace Umbraco.Core
{
    public abstract class ApplicationEventHandler
    {
        protected virtual void ApplicationStarted(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
        }
    }

    public abstract class UmbracoApplicationBase : HttpApplication
    {
    }
}
