using System;
using System.Collections.Generic;
using System.Linq;
using MemberExport.DAL;
using MemberExport.Library.Types;

namespace MemberExport.Library.Helpers
{
    internal class PrevalueRegistry
    {
        private static readonly List<Prevalue> _nodes = new List<Prevalue>();
        private static readonly object _lock = new object();

        internal static Prevalue GetPrevalue(int nodeId)
        {
            // The list is searched and added to under one lock, so no search runs while another
            // thread adds to it.
            Prevalue valueInfo;
            lock (_lock)
            {
                valueInfo = Nodes.FindLast(v => (int)v.Id == nodeId);
            }

            // Check if existing node in the datatype dictionary
            if (valueInfo != null)
            {
                return valueInfo;
            }

            // Go get node info
            var node = UmbracoNodeData.Single(nodeId);

            // A missing node is not cached, so every later request for it queries the data again.
            if (node != null)
            {
                valueInfo = new Prevalue
                {
                    Id = nodeId,
                    Value = node.NodeText
                };

                // Two threads can miss the same id; only the first adds its entry.
                lock (_lock)
                {
                    if (!Nodes.Exists(v => (int)v.Id == nodeId))
                        Nodes.Add(valueInfo);
                }
            }


            return valueInfo;
        }

        private static List<Prevalue> Nodes
        {
            get
            {
                return _nodes;
            }
        }
    }
}
