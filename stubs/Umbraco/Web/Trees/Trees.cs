// Stand-in for the host CMS (Umbraco): the base of back-office tree controllers, with the actions
// the back office calls (root, child nodes, menu), the tree attribute and the static event raised
// before a root node is answered.
using System;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Web.Http;
using Umbraco.Core.Events;
using Umbraco.Web.Models.Trees;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace Umbraco.Web.Trees
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TreeAttribute : Attribute
    {
        // The root node uses the section, alias, title and closed icon; opening, loading and
        // ordering trees are the back office's and not rebuilt here.
        public TreeAttribute(string applicationAlias, string alias, string title, string iconClosed, string iconOpen, bool initialize, int sortOrder)
        {
            ApplicationAlias = applicationAlias;
            Alias = alias;
            Title = title;
            IconClosed = iconClosed;
        }

        public string ApplicationAlias { get; }

        public string Alias { get; }

        public string Title { get; }

        public string IconClosed { get; }
    }

    public class TreeNodeRenderingEventArgs : EventArgs
    {
        public TreeNodeRenderingEventArgs(TreeNode node)
        {
            Node = node;
        }

        public TreeNode Node { get; }
    }

    public abstract class TreeControllerBase : UmbracoAuthorizedApiController
    {
        private const string RootId = "-1";

        public static event TypedEventHandler<TreeControllerBase, TreeNodeRenderingEventArgs> RootNodeRendering;

        // A new boot subscribes its handlers anew.
        internal static void ClearRootNodeRendering()
        {
            RootNodeRendering = null;
        }

        private TreeAttribute Tree => GetType().GetCustomAttribute<TreeAttribute>();

        public string TreeAlias => Tree.Alias;

        protected abstract TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings);

        protected abstract MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings);

        [HttpGet]
        public TreeNode GetRootNode()
        {
            var node = CreateTreeNode(RootId, null, QueryStrings(), Tree.Title, Tree.IconClosed, Tree.ApplicationAlias);
            node.HasChildren = true;
            RootNodeRendering?.Invoke(this, new TreeNodeRenderingEventArgs(node));
            return node;
        }

        [HttpGet]
        public TreeNodeCollection GetNodes(string id)
        {
            return GetTreeNodes(id, QueryStrings());
        }

        [HttpGet]
        public MenuItemCollection GetMenu(string id)
        {
            return GetMenuForNode(id, QueryStrings());
        }

        protected TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title, string icon, string routePath)
        {
            return new TreeNode
            {
                Id = id,
                ParentId = parentId,
                Name = title,
                Icon = icon,
                RoutePath = routePath,
                MenuUrl = MenuUrl(id)
            };
        }

        /// <summary>
        /// The query strings are read here from the request URI, whereas Umbraco binds them as an
        /// action parameter of GetRootNode, GetNodes and GetMenu.
        /// </summary>
        private FormDataCollection QueryStrings()
        {
            return new FormDataCollection(Request.RequestUri);
        }

        // umbraco/backoffice/{area}/{controller}/GetMenu?id=...
        private string MenuUrl(string id)
        {
            var area = GetType().GetCustomAttribute<PluginControllerAttribute>()?.AreaName;
            var controller = GetType().Name.Substring(0, GetType().Name.Length - "Controller".Length);
            return $"/umbraco/backoffice/{area}/{controller}/GetMenu?id={Uri.EscapeDataString(id)}";
        }
    }

    public abstract class TreeController : TreeControllerBase
    {
    }
}
