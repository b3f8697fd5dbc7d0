// Stand-in for the host CMS (Umbraco): tree nodes and menus as the back office receives them.
using System.Collections.Generic;
using Newtonsoft.Json;
using umbraco.BusinessLogic.Actions;

namespace Umbraco.Web.Models.Trees
{
    public class TreeNode
    {
        [JsonProperty("id")]
        public object Id { get; set; }

        [JsonProperty("parentId")]
        public string ParentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("routePath")]
        public string RoutePath { get; set; }

        // The URL of the node's menu; empty hides the menu.
        [JsonProperty("menuUrl")]
        public string MenuUrl { get; set; }

        [JsonProperty("hasChildren")]
        public bool HasChildren { get; set; }

        [JsonProperty("additionalData")]
        public IDictionary<string, object> AdditionalData { get; } = new Dictionary<string, object>();
    }

    public class TreeNodeCollection : List<TreeNode>
    {
    }

    public class MenuItem
    {
        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class MenuItemList : List<MenuItem>
    {
        // A menu item for the action, named as given.
        public MenuItem Add<T>(string name) where T : IAction, new()
        {
            var item = new MenuItem { Alias = new T().Alias, Name = name };
            Add(item);
            return item;
        }
    }

    public class MenuItemCollection
    {
        [JsonProperty("menuItems")]
        public MenuItemList Items { get; } = new MenuItemList();
    }
}
