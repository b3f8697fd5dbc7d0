/*
 * Looks up a node's text in umbracoNode by id and wraps it as an UmbracoNode.
 */
using System;
using MemberExport.Core.Helpers;

namespace MemberExport.DAL
{
    public class OrderByDirection{}

    public static class UmbracoNodeData
    {
        public static DAL.Model.UmbracoNode Single(int nodeId)
        {
            var nodeResult = global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.ExecuteScalar<string>(@"SELECT [text] FROM [umbracoNode] WHERE [id] = @0", nodeId);

            // Returns null when no row exists or the text is empty.
            return !string.IsNullOrEmpty(nodeResult) ? new DAL.Model.UmbracoNode(nodeId, nodeResult) : null;
        }
    }
}
