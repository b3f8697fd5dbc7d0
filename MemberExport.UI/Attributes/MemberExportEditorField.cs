/*
 * Describes how a model property appears as an editor field: alias, localization keys for name,
 * description and tab, view, editor alias and display options.
 */
using System;
using System.Web;

namespace MemberExport.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MemberExportEditorField : Attribute
    {
        public string Alias { get; set; }
        public string NameKey { get; set; }
        public string DescriptionKey { get; set; }
        public string View { get; set; }
        public bool Required { get; set; }
        public string TabAlias { get; set; }
        public string TabKey { get; set; }
        public string PropertyEditorAlias { get; set; }
        public bool HideLabel { get; set; }
        /// <summary>
        /// Named types are expected to implement IFieldConfiguration and IFieldValueConverter, as
        /// the matching exceptions state.
        /// </summary>
        public Type FieldConfiguration { get; set; }
        public Type FieldValueConverter { get; set; }
    }
}
