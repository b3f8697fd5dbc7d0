/*
 * Fills and copies the export setup model. It ticks every field of the chosen member type and
 * copies a stored setup onto the current model. It also builds the localised filter operators for
 * each field type, and looks up a property's editor alias and a field's prevalues through the
 * host's services.
 */
namespace MemberExport.Library.Extensions
{
    using System.Collections.Generic;
    using System.Linq;

    using MemberExport.Core.Extensions;
    using MemberExport.Core.Helpers;
    using MemberExport.DAL.Model;
    using MemberExport.Library.Helpers;
    using MemberExport.Library.Members;
    using MemberExport.Library.Model;
    using MemberExport.Library.Types;
    using MemberExport.UI.Model;
    using MemberExport.UI.Model.Fields;

    public static class ModelExtensions
    {
        /// <summary>
        /// Operator aliases per field type, as the DAL's criteria builders read them.
        /// </summary>
        private static readonly Dictionary<ExportFieldType, string[]> Operators = new Dictionary<ExportFieldType, string[]>
        {
            { ExportFieldType.String, new[] { "is", "isNot", "contains", "doesNotContain" } },
            { ExportFieldType.Int, new[] { "equals", "is", "doesNotEqual", "greaterThan", "lessThan" } },
            { ExportFieldType.Datetime, new[] { "before", "after" } },
            { ExportFieldType.Boolean, new[] { "is" } }
        };

        /// <summary>
        /// Lists the fields of the chosen member type, all ticked.
        /// </summary>
        public static void AssignProperties(this ExportModel model)
        {
            model.ExportProperties = new CheckBoxItemsModel();
            // Name holds the field alias and Value its display text; every item starts selected in
            // column 1, and the new list replaces any earlier choice, so fields unticked before
            // are ticked again.
            model.ExportProperties.ListItems.AddRange(MemberLogic.GetMemberFields(model.MemberType.SelectedItem)
                .Select(x => new ListItem { Name = x.Alias, Value = x.Text, Selected = true, Column = 1 }));
        }

        /// <summary>
        /// Copies a stored setup over the model; no state leaves the model as it is.
        /// </summary>
        public static void Copy(this ExportModel model, ExportModel state)
        {
            if (state == null) return;
            model.Id = state.Id;
            model.SaveAs = state.SaveAs;
            model.MemberGroups = state.MemberGroups;
            model.MemberType = state.MemberType;
            model.ExportProperties = state.ExportProperties;
            model.ExportFilter = state.ExportFilter;
            model.OrderBy = state.OrderBy;
            model.ExportAs = state.ExportAs;
            model.FieldSeperator = state.FieldSeperator;
            model.TextIndicator = state.TextIndicator;
            model.FileName = state.FileName;
            model.ContentType = state.ContentType;
            model.Icon = state.Icon;
        }

        public static void AddOperators(this ExportFilterConfiguration configuration)
        {
            // The four field types give 4 + 5 + 2 + 1 = 12 operators; "is" occurs for String, Int
            // and Boolean and is told apart only by ExportFieldType.
            foreach (var fieldType in Operators)
            {
                // Operators are appended and nothing is cleared first, so calling this twice on
                // one configuration lists every operator twice; each name is localised under e.g.
                // "memberExportOperators/greaterThan".
                configuration.Operators.AddRange(fieldType.Value.Select(alias => new ExportFieldOperator
                {
                    Alias = alias,
                    Name = ContextHelper.Services.TextService.Localize("memberExportOperators/" + alias),
                    ExportFieldType = fieldType.Key
                }));
            }
        }

        public static string GetPropertyEditorAlias(this UmbracoPropertyInfo property)
        {
            // When the service finds no definition for the id, the result is null rather than an
            // exception.
            return ContextHelper.Services.DataTypeService.GetDataTypeDefinitionById(property.DataTypeDefinitionId)?.PropertyEditorAlias;
        }

        public static List<Prevalue> GetPrevalues(this MemberField field)
        {
            return PrevalueHelper.GetPrevaluesForDataTypeControl(field.DatatypeNodeId.ToString());
        }
    }
}
