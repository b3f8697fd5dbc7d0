/*
 * Builds the member section's "memberexport" tree, listing saved export configurations as child
 * nodes of the "ExportRouter" root, and handles deleting them. Saved items are listed only outside
 * trial mode, and each node id embeds the saved item's ID. That id is parsed back in
 * DeleteTreeNode.
 */
using System;
using System.Web.Http;
using MemberExport.Core;
using MemberExport.Core.Helpers;
using MemberExport.Library.DAL;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;
using Umbraco.Web.Models.Trees;
using Umbraco.Web.Mvc;
using Umbraco.Web.Trees;
using UmbTree = Umbraco.Web.Trees;
using System.Net.Http.Formatting;
using umbraco.BusinessLogic.Actions;
using Umbraco.Web.WebApi.Filters;
using MemberExport.Core.Extensions;


namespace MemberExport.Controller
{
    [PluginController("memberexport")]
    [Tree("member", "memberexport", "Member export", "icon-folder", "icon-folder-open", true, 99)]
    [UmbracoTreeAuthorize("member")]
    public class MemberExportTreeApiController : UmbTree.TreeController
    {
        protected override TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings)
        {
            return GetTree(queryStrings);
        }

        protected override MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings)
        {
            var menu = new MenuItemCollection();
            // Every node gets the same Delete action, whatever its id.
            menu.Items.Add<ActionDelete>("Delete");
            return menu;
        }

        private TreeNodeCollection GetTree(FormDataCollection queryStrings)
        {
            var tree = new TreeNodeCollection();
            //Add saved items under the menu node
            //Cannot use export feature in trial
            if (!ProductLicense.Instance.IsTrial())
            {
                foreach (var item in State.GetSavedItemsForMenu())
                {
                    // The parent id "ExportRouter" matches the root node id set in
                    // ModifyRootnodeHandler.
                    tree.Add(CreateTreeNode(string.Format("ExportRouter/edit/{0}",item.ID), "ExportRouter", queryStrings, item.MenuName, string.Format("{0}", item.Icon), RouteHelper.RenderAngularRoute("ExportRouter", item.ID), true));
                }
            }
            return tree;
        }
        
        [HttpGet]
        public void DeleteTreeNode(string id)
        {
            var guid = Guid.Empty;
            // An "editor_" prefix is stripped before parsing. Text that still isn't a GUID leaves
            // guid as Guid.Empty, so nothing is deleted.
            Guid.TryParse(id.AsString().Replace("editor_",string.Empty), out guid);
            if (guid != Guid.Empty)
            {
                State.DeleteItem(guid);
            }
        }

        public TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title, string icon, string routePath, bool hasmenu, bool hasChildren = false)
        {
            var node = base.CreateTreeNode(id, parentId, queryStrings, title, icon, routePath);

            if (hasChildren)
            {
                node.HasChildren = true;
            }

            // Nodes without a route open through the "openExportModuleHtml" click callback instead
            // of navigating.
            if (string.IsNullOrWhiteSpace(routePath))
            {
                node.AdditionalData["jsClickCallback.name"] = "openExportModuleHtml";
            }

            if (!hasmenu)
            {
                // An empty MenuUrl stops the node's context menu from loading.
                node.MenuUrl = string.Empty;
            }

            return node;
        }
    }
}
