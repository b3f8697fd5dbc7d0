// Stand-in for the host CMS (Umbraco): the base of back-office Web API controllers and the tree
// authorize attribute. Back-office sign-in is not rebuilt here: both let each request through.
using System;
using System.Web.Http;

namespace Umbraco.Web.WebApi
{
    public abstract class UmbracoAuthorizedApiController : ApiController
    {
    }
}

namespace Umbraco.Web.WebApi.Filters
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class UmbracoTreeAuthorizeAttribute : Attribute
    {
        public UmbracoTreeAuthorizeAttribute(params string[] treeAliases)
        {
        }
    }
}
