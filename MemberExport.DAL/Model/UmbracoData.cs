/*
 * Two plain holders for Umbraco data: a node's id and text, and a property type's id, alias, name
 * and data type definition id.
 */
using MemberExport.Core.Helpers;
using Umbraco.Core.Models;

namespace MemberExport.DAL.Model
{
    public class UmbracoNode
    {
        private int _nodeId;
        /// <summary>
        /// Values are set once through the constructor, because the setters are private.
        /// </summary>
        public UmbracoNode(int nodeId, string nodeText)
        {
            NodeId = nodeId;
            NodeText = nodeText;
        }

        public int NodeId { get { return _nodeId; } private set { _nodeId = value; } }
        private string _nodeText;
        public string NodeText { get { return _nodeText; } private set { _nodeText = value; } }
    }

    /// <summary>
    /// Unlike UmbracoNode, every property is publicly settable, and UmbracoPropertyData fills it
    /// with an object initializer.
    /// </summary>
    public class UmbracoPropertyInfo
    {
        private int _id;
        private int _dataTypeDefinitionId;
        private string _alias;
        private string _name;

        public int Id { get { return _id; } set { _id = value; } }
        public int DataTypeDefinitionId { get { return _dataTypeDefinitionId; } set { _dataTypeDefinitionId = value; } }
        public string Alias { get { return _alias; } set { _alias = value; } }
        public string Name { get { return _name; } set { _name = value; } }
    }
}
