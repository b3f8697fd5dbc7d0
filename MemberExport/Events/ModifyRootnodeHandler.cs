/*
 * Hooks tree root rendering at application start so the "memberexport" tree root is renamed, given
 * the "ExportRouter" id and route, and marked expandable only when saved items exist and the
 * license is not a trial. This matches the tree controller, which lists no saved items in trial
 * mode.
 */
using Umbraco.Core;
using Umbraco.Core.Events;
using Umbraco.Web.Mvc;
using Umbraco.Web.Trees;
using MemberExport.Controller;
using MemberExport.Core;
using MemberExport.Library;
using MemberExport.Library.DAL;
using MemberExport.Library.Types;
using MemberExport.Core.Helpers;

namespace MemberExport.Events
{
    public class ModifyRootnodeHandler : global::Umbraco.Core.ApplicationEventHandler
    {
        protected override void ApplicationStarted(global::Umbraco.Core.UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            TreeControllerBase.RootNodeRendering += RootNodeRendering;
        }

        private void RootNodeRendering(TreeControllerBase sender, TreeNodeRenderingEventArgs args)
        {
            // Only the memberexport tree root is changed; other trees are left alone.
            if (sender.TreeAlias.Equals("memberexport"))
            {
                args.Node.Name = TranslationHelper.Localize("MemberExport_ExportMembersTitle");
                args.Node.Id = "ExportRouter";
                args.Node.Icon = "icon-folder";
                args.Node.RoutePath = RouteHelper.RenderAngularRoute("ExportRouter");
                // A null MenuUrl removes the root's context menu.
                args.Node.MenuUrl = null;
                args.Node.HasChildren = State.GetSavedItemsForMenu().IsNotNullOrEmpty() && !ProductLicense.Instance.IsTrial();
            }
        }
    }
}
