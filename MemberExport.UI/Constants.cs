/*
 * Holds the alias strings of the property editors that the UI forms use. Six start with
 * MemberExport and name the plugin's own editors; the rest are Umbraco editor aliases.
 */
namespace MemberExport.UI
{
    public class Constants
    {
        public static class UIFields
        {
            /// <summary>
            /// PropertyEditorService.SetUmbPropertyCollection compares a field's editor alias with
            /// five of these (CriteriaFilter, OrderBy, DropDown, CheckBox, BooleanCheckBox) to
            /// choose a view under /app_plugins/memberexport/fields. CustomField is not among those
            /// five.
            /// </summary>
            public const string CustomField = "MemberExport.Custom";
            public const string CriteriaFilterField = "MemberExport.CriteriaFilter";
            public const string OrderByField = "MemberExport.OrderBy";
            public const string MemberExportDropDownField = "MemberExport.DropDown";
            public const string MemberExportCheckBoxField = "MemberExport.CheckBox";
            public const string MemberExportBooleanCheckBoxField = "MemberExport.BooleanCheckBox";
            /// <summary>
            /// The service also looks each alias up in PropertyEditorResolver to get a default view
            /// and prevalues, so these values have to match registered editor aliases to get them.
            /// </summary>
            public const string UmbracoTextField = "Umbraco.Textbox";
            public const string UmbracoLabelField = "Umbraco.NoEdit";
            public const string UmbracoTextAreaField = "Umbraco.TextboxMultiple";
            public const string UmbracoContentPicker = "Umbraco.ContentPickerAlias";
            public const string UmbracoCheckBox = "Umbraco.TrueFalse";
            public const string UmbracoCheckBoxList = "Umbraco.CheckBoxList";
            public const string UmbracoRadioList = "Umbraco.RadioButtonList";
            public const string UmbracoDropdown = "Umbraco.DropDown";
            public const string UploadField = "Umbraco.UploadField";
        }
    }
}
