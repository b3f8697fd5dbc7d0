/*
 * Holds the settings edited on the member export screen. Properties marked with JsonProperty are
 * serialized under camelCase keys. Properties marked with MemberExportEditorField each give an
 * editor field its alias, property editor, localization key and optional tab. Before each field is
 * drawn, the page asks RenderField with that field's alias. For the sort and filter fields it
 * first copies the chosen member type into those models, and for the CSV, Excel and save fields it
 * may return false.
 */
using System;
using MemberExport.Core;
using MemberExport.Library.Extensions;
using MemberExport.UI.Attributes;
using MemberExport.UI.Model;
using MemberExport.UI.Model.Fields;
using MemberExport.UI.Model.Overview;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    /// <summary>
    /// Settings behind the export editor; each attributed property is one editor field, and
    /// RenderField decides which of them are shown.
    /// </summary>
    public class ExportModel : PageModel
    {
        /// <summary>
        /// Backing fields for the properties below; no accessor adds logic, so reading or writing a
        /// property is the same as reading or writing its field.
        /// </summary>
        private Guid _Id;
        private bool _ResetProperties;
        private bool _ShowProOptions;
        private string _FileName;
        private string _ContentType;
        private string _Icon;

        /// <summary>
        /// Editor field models; the constructor fills only _ExportFilter and _OrderBy, so the rest
        /// stay at their defaults until assigned.
        /// </summary>
        private CheckBoxItemsModel _MemberGroups;
        private DropDownSelectorModel _MemberType;
        private CheckBoxItemsModel _ExportProperties;
        private ExportFilter _ExportFilter;
        private OrderBy _OrderBy;
        private DropDownSelectorModel _ExportAs;
        private DropDownSelectorModel _FieldSeperator;
        private DropDownSelectorModel _TextIndicator;
        private string _saveAs;
        private bool _createCopy;

        /// <summary>
        /// Filter and sort order start filled in so RenderField can use them without null checks.
        /// </summary>
        public ExportModel()
        {
            ExportFilter = new ExportFilter();
            OrderBy = new OrderBy();
        }

        /// <summary>
        /// The JSON key is fixed by the attribute, not by the C# name, so renaming the property
        /// keeps the serialized key "id".
        /// </summary>
        [JsonProperty("id")]
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [JsonProperty("resetProperties")]
        public bool ResetProperties
        {
            get { return _ResetProperties; }
            set { _ResetProperties = value; }
        }

        [JsonProperty("showProOptions")]
        public bool ShowProOptions
        {
            get { return _ShowProOptions; }
            set { _ShowProOptions = value; }
        }

        [JsonProperty("fileName")]
        public string FileName
        {
            get { return this._FileName; }
            set { this._FileName = value; }
        }

        [JsonProperty("contentType")]
        public string ContentType
        {
            get { return this._ContentType; }
            set { this._ContentType = value; }
        }

        [JsonProperty("icon")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        [MemberExportEditorField(Alias = "memberGroups", PropertyEditorAlias = "MemberExport.CheckBox", NameKey = "memberExportGeneral/memberGroupCaption")]
        public CheckBoxItemsModel MemberGroups
        {
            get { return _MemberGroups; }
            set { _MemberGroups = value; }
        }

        [MemberExportEditorField(Alias = "memberType", PropertyEditorAlias = "MemberExport.DropDown", NameKey = "memberExportGeneral/memberTypeDropDownCaption")]
        public DropDownSelectorModel MemberType
        {
            get { return _MemberType; }
            set { _MemberType = value; }
        }

        [MemberExportEditorField(Alias = "exportProperties", PropertyEditorAlias = "MemberExport.CheckBox", NameKey = "memberExportGeneral/exportMemberFieldsCaption")]
        public CheckBoxItemsModel ExportProperties
        {
            get { return _ExportProperties; }
            set { _ExportProperties = value; }
        }

        /// <summary>
        /// This is the only field that sets HideLabel, so the filter editor is drawn without a
        /// label even though NameKey still supplies a localized name.
        /// </summary>
        [MemberExportEditorField(HideLabel = true, PropertyEditorAlias = "MemberExport.CriteriaFilter", Alias = "exportFilter", NameKey = "template/where")]
        public ExportFilter ExportFilter
        {
            get { return _ExportFilter; }
            set { _ExportFilter = value; }
        }

        [MemberExportEditorField(Alias = "orderBy", PropertyEditorAlias = "MemberExport.OrderBy", NameKey = "template/orderBy")]
        public OrderBy OrderBy
        {
            get { return _OrderBy; }
            set { _OrderBy = value; }
        }

        [MemberExportEditorField(Alias = "exportAs", PropertyEditorAlias = "MemberExport.DropDown", NameKey = "memberExportGeneral/exportAs")]
        public DropDownSelectorModel ExportAs
        {
            get { return _ExportAs; }
            set { _ExportAs = value; }
        }

        [MemberExportEditorField(Alias = "fieldSeperator", PropertyEditorAlias = "MemberExport.DropDown", NameKey = "memberExportGeneral/csvSeperatorProperty")]
        public DropDownSelectorModel FieldSeperator
        {
            get { return _FieldSeperator; }
            set { _FieldSeperator = value; }
        }

        [MemberExportEditorField(Alias = "textIndicator", PropertyEditorAlias = "MemberExport.DropDown", NameKey = "memberExportGeneral/csvTextIndicatorProperty")]
        public DropDownSelectorModel TextIndicator
        {
            get { return _TextIndicator; }
            set { _TextIndicator = value; }
        }

        /// <summary>
        /// SaveAs and CreateCopy share TabAlias "save" and so sit on their own tab; only SaveAs
        /// sets TabKey, the localization key for that tab's caption.
        /// </summary>
        [MemberExportEditorField(TabAlias = "save", TabKey = "memberExportGeneral/saveTab", Alias = "saveAs", PropertyEditorAlias = "Umbraco.Textbox", NameKey = "memberExportGeneral/memberExportSaveAs")]
        public string SaveAs
        {
            get { return this._saveAs; }
            set { this._saveAs = value; }
        }

        [MemberExportEditorField(TabAlias = "save", Alias = "createCopy", PropertyEditorAlias = "MemberExport.BooleanCheckBox", NameKey = "memberExportGeneral/saveCreateCopy")]
        public bool CreateCopy
        {
            get { return this._createCopy; }
            set { this._createCopy = value; }
        }

        /// <summary>
        /// Returns false to hide a field; the first two checks return nothing and change state
        /// before the field is drawn.
        /// </summary>
        public override bool RenderField(string alias)
        {
            // Aliases are compared with string ==, which is ordinal and case-sensitive, so a
            // constant must match the alias exactly.
            if (alias == MemberExportConstants.PropertyEditorAlias.OrderBy)
            {
                // Refills the sort field choices from the chosen member type every time the
                // OrderBy field is drawn.
                OrderBy.Fields.RenderFields(MemberType.SelectedItem);
            }

            // Neither of the first two checks returns, so an OrderBy or ExportFilter alias still
            // passes through the checks below before reaching the final return.
            if (alias == MemberExportConstants.PropertyEditorAlias.ExportFilter)
            {
                // Ties the filter to the chosen member type so its field list matches.
                this.ExportFilter.MemberType = MemberType.SelectedItem;
            }

            // Separator and text indicator matter only for CSV; SelectedItem holds the chosen
            // provider's name, which is the name of its ExportTypeConfiguration member.
            if (alias == MemberExportConstants.PropertyEditorAlias.CsvSettingsSeperator && !ExportAs.SelectedItem.Equals(ExportTypeConfiguration.Csv.ToString()))
            {
                // For example, with "Csv" selected the condition is false and the separator is
                // drawn; with any other provider selected it is hidden.
                return false;
            }

            // Same rule as the separator, using string.Equals, which is also exact and
            // case-sensitive.
            if (alias == MemberExportConstants.PropertyEditorAlias.CsvSettingsIndicator && !ExportAs.SelectedItem.Equals(ExportTypeConfiguration.Csv.ToString()))
            {
                return false;
            }

            // Excel output is hidden while the licence is a trial.
            if (alias == MemberExportConstants.PropertyEditorAlias.Excel && ProductLicense.Instance.IsTrial())
            {
                return false;
            }

            // The save tab needs a Path longer than two characters.
            if (alias == MemberExportConstants.PropertyEditorAlias.Save && Path.Length <= 2)
            {
                // For example, a Path of "ab" (length 2) hides the save tab here, while "abc"
                // (length 3) falls through to return true.
                return false;
            }

            // Every alias that no hiding check matched is drawn, including aliases of fields not
            // named in any check.
            return true;
        }
    }
}
