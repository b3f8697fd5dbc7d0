/*
 * Finds the first registered data editor whose alias matches the given alias and returns that
 * editor's value editor.
 */
using MemberExport.Core;
using System.Linq;
using Umbraco.Core.PropertyEditors;
using Umbraco.Web;
using Umbraco.Web.Editors;
using Umbraco.Web.Models.ContentEditing;

namespace MemberExport.UI.Helpers
{
    public class PropertyEditorResolver : SingleTon<PropertyEditorResolver>
    {
        public IDataValueEditor GetByAlias(string alias)
        {
            // The string comparison is ordinal and case-sensitive, and the null-conditional call
            // makes the method return null when no alias matches.
            var dataEditor = Umbraco.Web.Composing.Current.DataEditors.FirstOrDefault(d => d.Alias == alias)?.GetValueEditor();
            return dataEditor;
        }
    }
}
