/*
 * Rewrites the root node of the "memberexport" backend tree while it renders, by hooking the
 * static root-node event when the component initializes.
 */
using MemberExport.Core.Helpers;
using MemberExport.Library.DAL;
using MemberExport.Core;
using System.Linq;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Web.Models.ContentEditing;
using Umbraco.Web.Trees;

namespace MemberExport.Core.Events
{
    public class ModifyRootnodeHandler : IComponent
    {
        public void Initialize()
        {
            TreeControllerBase.RootNodeRendering += TreeControllerBase_RootNodeRendering;
        }

        public void Terminate()
        {
        }

        private void TreeControllerBase_RootNodeRendering(TreeControllerBase sender, TreeNodeRenderingEventArgs e)
        {
            // Roots of every other tree pass through unchanged.
            if (sender.TreeAlias.Equals("memberexport"))
            {
                e.Node.Id = "memberexport";
                e.Node.Icon = "icon-users-alt";

                e.Node.RoutePath = RouteHelper.RenderAngularRoute("memberexport");
                e.Node.MenuUrl = null;

                // Children show only when saved menu items exist and the license is not a trial,
                // so a trial hides saved items.
                e.Node.HasChildren = State.GetSavedItemsForMenu().Any() && !ProductLicense.Instance.IsTrial();
            }
        }
    }
}
