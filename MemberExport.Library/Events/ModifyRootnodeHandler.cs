/*
 * Hooks into back-office tree rendering so that the root node of the tree aliased "memberexport"
 * opens an Angular route instead of a context menu, and shows children only when there is
 * something to list.
 */
using MemberExport.Core.Helpers;
using MemberExport.Library.DAL;
using MemberExport.Library.Types;
using MemberExport.Core;
using System.Linq;
using Umbraco.Core.Composing;
using Umbraco.Web.Trees;

namespace MemberExport.Library.Events
{
    public class ModifyRootnodeHandler :  IComponent
	{
        public void Initialize()
        {
            // The event is static and fires for every tree's root node, so the alias check in the
            // handler is what limits the changes to this package's tree.
            TreeControllerBase.RootNodeRendering += TreeControllerBase_RootNodeRendering;
        }

		public void Terminate()
        {

        }
        void TreeControllerBase_RootNodeRendering(TreeControllerBase sender, global::Umbraco.Web.Trees.TreeNodeRenderingEventArgs e)
        {
            if (sender.TreeAlias.Equals("memberexport"))
            {
                e.Node.Id = "memberexport";
                e.Node.Icon = "icon-users-alt";
                e.Node.RoutePath = RouteHelper.RenderAngularRoute("memberexport");
                e.Node.MenuUrl = null;
                // Children appear only when saved menu items exist and the license is not a trial;
                // if either fails, the node renders with no expand arrow.
                e.Node.HasChildren = State.GetSavedItemsForMenu().Any() && !ProductLicense.Instance.IsTrial();
            }

        }

    }
}
