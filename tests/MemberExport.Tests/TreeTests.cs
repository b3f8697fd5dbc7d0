/*
 * Boots a test site and calls the member export tree controller over HTTP, checking status codes
 * and JSON bodies. Get sends each request through TestSite's client, blocks on the reply and
 * parses whatever body comes back, error responses included, so tests can read exception fields
 * from a 500. Tests that need a saved export setup persist one with StateHelper.PersistState
 * before calling the tree. OtherTreeController sits in the same "member" section so the root test
 * can compare this tree's root with one the handler leaves alone.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http.Formatting;
using MemberExport.Library.DAL;
using MemberExport.Library.Helpers;
using MemberExport.Library.Model;
using Newtonsoft.Json.Linq;
using Umbraco.Web.Models.Trees;
using Umbraco.Web.Mvc;
using Umbraco.Web.Trees;
using Xunit;

namespace MemberExport.Tests
{
    public class TreeTests
    {
        /// <summary>
        /// Route prefix of the tree's API controller; every test appends an action name and query
        /// string to it.
        /// </summary>
        private const string Tree = "memberexport/MemberExportTreeApi/";

        /// <summary>
        /// JToken.Parse throws on a non-JSON body, so such a response fails the test here rather
        /// than at an assertion.
        /// </summary>
        private static (HttpStatusCode Status, JToken Body) Get(string path)
        {
            var answer = TestSite.Client().GetAsync(path).Result;
            return (answer.StatusCode, JToken.Parse(answer.Content.ReadAsStringAsync().Result));
        }

        [Fact]
        public void The_tree_lists_no_setups_in_trial_and_its_menu_offers_delete()
        {
            TestSite.Boot();
            var id = Guid.NewGuid();
            // Saves a setup with an empty model so that a stored item exists whose Guid the later
            // calls can carry.
            StateHelper.PersistState(id, new ExportModel(), "icon-a", "Export");

            // Id -1 asks for the root's children; the body is an empty array even though one setup
            // was saved above.
            var nodes = Get(Tree + "GetNodes?id=-1");
            Assert.Equal(HttpStatusCode.OK, nodes.Status);
            Assert.Empty(nodes.Body);

            // The node id is an editor route ending in the saved setup's Guid.
            var menu = Get(Tree + "GetMenu?id=ExportRouter/edit/" + id);
            Assert.Equal(HttpStatusCode.OK, menu.Status);
            // Assert.Single checks that exactly one menu item comes back and returns it for the
            // checks below.
            var item = Assert.Single(menu.Body["menuItems"]);
            Assert.Equal("delete", item.Value<string>("alias"));
            Assert.Equal("Delete", item.Value<string>("name"));
        }

        // The composer's handler reshapes this tree's root and reaches RouteHelper, which needs a
        // hidden string; another tree's root is left as the host made it.
        [Fact]
        public void The_root_handler_takes_this_tree_only_and_fails_at_the_hidden_route()
        {
            TestSite.Boot();

            var root = Get(Tree + "GetRootNode");
            Assert.Equal(HttpStatusCode.InternalServerError, root.Status);
            // The 500 body is the serialized exception, read through its ExceptionType and
            // StackTrace properties.
            Assert.Equal("System.ArgumentNullException", root.Body.Value<string>("ExceptionType"));
            Assert.Contains("RouteHelper.RenderAngularRoute", root.Body.Value<string>("StackTrace"));
            Assert.Contains("ModifyRootnodeHandler", root.Body.Value<string>("StackTrace"));

            // Same action on the other tree: id "-1" and the icon from its Tree attribute come
            // back as the host built them.
            var other = Get("othertree/OtherTree/GetRootNode");
            Assert.Equal(HttpStatusCode.OK, other.Status);
            Assert.Equal("-1", other.Body.Value<string>("id"));
            Assert.Equal("icon-folder", other.Body.Value<string>("icon"));
        }

        [Fact]
        public void Deleting_a_node_fails_at_the_hidden_string_and_keeps_the_setup()
        {
            TestSite.Boot();
            var id = Guid.NewGuid();
            StateHelper.PersistState(id, new ExportModel(), "icon-a", "Export");

            // Here the node id is the Guid prefixed with "editor_" rather than a route.
            var delete = Get(Tree + "DeleteTreeNode?id=editor_" + id);
            Assert.Equal(HttpStatusCode.InternalServerError, delete.Status);
            Assert.Equal("System.ArgumentNullException", delete.Body.Value<string>("ExceptionType"));
            Assert.Contains("AsString", delete.Body.Value<string>("StackTrace"));
            // The saved list still holds only this one setup, so the failed delete removed
            // nothing.
            Assert.Equal(new[] { id }, State.GetSavedItemsForMenu().Select(m => m.ID));
        }
    }

    // Another tree in the same section, for the handler's alias check.
    [PluginController("othertree")]
    [Tree("member", "othertree", "Other", "icon-folder", "icon-folder-open", true, 1)]
    public class OtherTreeController : TreeController
    {
        /// <summary>
        /// Both overrides return empty collections; only the Tree attribute's values matter to the
        /// root test.
        /// </summary>
        protected override TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings) => new TreeNodeCollection();

        protected override MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings) => new MenuItemCollection();
    }
}
