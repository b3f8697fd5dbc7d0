// Stand-in for the host CMS (Umbraco): the context of a request, kept in the request's items, and
// the helper built on it.
using System.Web;
using Umbraco.Core;

namespace Umbraco.Web
{
    public class UmbracoContext
    {
        private const string ItemKey = "Umbraco.Web.UmbracoContext";

        private UmbracoContext(ApplicationContext application)
        {
            Application = application;
        }

        // Null outside a request, or before the request's context is made.
        public static UmbracoContext Current => HttpContext.Current?.Items[ItemKey] as UmbracoContext;

        public ApplicationContext Application { get; }

        // Makes the context of the request unless it has one with its application set.
        public static UmbracoContext EnsureContext(HttpContextBase httpContext, ApplicationContext applicationContext)
        {
            if (httpContext.Items[ItemKey] is UmbracoContext context && context.Application != null)
            {
                return context;
            }
            context = new UmbracoContext(applicationContext);
            httpContext.Items[ItemKey] = context;
            return context;
        }
    }

    public class UmbracoHelper
    {
        public UmbracoHelper(UmbracoContext umbracoContext)
        {
            UmbracoContext = umbracoContext;
        }

        public UmbracoContext UmbracoContext { get; }
    }
}
