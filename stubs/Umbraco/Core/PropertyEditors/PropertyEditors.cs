// Stand-in for the host CMS (Umbraco): the property editors the host has, of those the plug-in's
// fields name (the text box), found by alias through the older API's resolver or the newer API's
// Current.DataEditors (Web/Composing).
using System.Collections.Generic;
using System.Linq;

namespace Umbraco.Core.PropertyEditors
{
    public interface IDataEditor
    {
        string Alias { get; }

        IDataValueEditor GetValueEditor();
    }

    public interface IDataValueEditor
    {
        string View { get; }
    }

    public class PropertyValueEditor : IDataValueEditor
    {
        internal PropertyValueEditor(string view)
        {
            View = view;
        }

        public string View { get; }
    }

    public class PropertyEditor : IDataEditor
    {
        internal PropertyEditor(string alias, string view)
        {
            Alias = alias;
            ValueEditor = new PropertyValueEditor(view);
        }

        public string Alias { get; }

        public PropertyValueEditor ValueEditor { get; }

        // The host's editors here have no prevalues; each read gets its own empty dictionary.
        public IDictionary<string, object> DefaultPreValues => new Dictionary<string, object>();

        public IDataValueEditor GetValueEditor()
        {
            return ValueEditor;
        }
    }

    public class PropertyEditorResolver
    {
        private PropertyEditorResolver(params PropertyEditor[] editors)
        {
            PropertyEditors = editors;
        }

        public static PropertyEditorResolver Current { get; } = new PropertyEditorResolver(
            new PropertyEditor("Umbraco.Textbox", "textbox"));

        internal IEnumerable<PropertyEditor> PropertyEditors { get; }

        // Null when the host has no editor with this alias.
        public PropertyEditor GetByAlias(string alias)
        {
            return PropertyEditors.FirstOrDefault(e => e.Alias == alias);
        }
    }
}
