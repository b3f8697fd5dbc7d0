/*
 * Describes one exportable member field: its alias, label and editor alias, plus, for member type
 * properties, the property id and data type id. The class is marked Serializable.
 */
using System;

namespace MemberExport.Library.Types
{
    [Serializable]
    public class MemberField
    {
        public MemberField()
        {

        }

        public int PropertyId { get; set; }
        public string PropertyEditorAlias { get; set; }
        public int DatatypeNodeId { get; set; }
        public string Alias { get; set; }
        public string Text { get; set; }
    }
}
