/*
 * Runs one member export from the choices in an export model. It maps the selected member type's
 * properties, order-by field and filter rows to member type fields, then queries the matching
 * members. It hands the reader to the first export provider that handles the file name's
 * extension. Fields needed only for sorting or filtering are added to the query after the export
 * columns are fixed, so they are fetched but not written. Nothing is queried or exported when no
 * provider matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MemberExport.DAL;
using MemberExport.Library.ExportProviders;
using MemberExport.Library.Members;
using MemberExport.Library.Model;
using MemberExport.Library.Types;
using MemberExport.UI.Model;

namespace MemberExport.Library.Helpers
{
    public class ExportHelper
    {
        public static void ExportMembers(ExportModel model)
        {
            // Load the membertype
            var type = new MemberTypeInfo(model.MemberType.SelectedItem);
            // Fields the user ticked, in selection order; the exported columns are these fields, in
            // the member type's order.
            var memberTypeFields = new List<MemberFieldInfo>();
            // Fields the query needs only for sorting or filtering; they are appended to the query
            // fields but never become export columns.
            var additionalFields = new List<MemberFieldInfo>();
            // One criterion per filter row, built only once a provider has been found.
            var memberCriterias = new List<MemberCriteriaInfo>();

            #region PrepareData
            // Check whether the email field is selected
            var emailSelected = model.ExportProperties.ListItems.Any(o => o.Name == "email" && o.Selected);
            var selectedItems = model.ExportProperties.ListItems.Where(o => o.Selected);
            // Add the properties the user selected
            foreach (ListItem item in selectedItems)
            {
                var field = type.GetByAlias(item.Name);
                // Selected names with no matching property on the member type are dropped here, so
                // they reach neither the query nor the columns.
                if (field != null)
                    memberTypeFields.Add(new MemberFieldInfo(field.PropertyId, field.DatatypeNodeId, item.Name));
            }

            #region Make sure we have the orderby fields
            // The null-conditional reads mean that a missing order-by selection or a blank alias
            // adds no sort field.
            if (!string.IsNullOrWhiteSpace(model.OrderBy.SelectedItem?.FieldAlias))
            {
                // Check order by field
                var existOrderbyField = memberTypeFields.Any(o => o.Alias == model.OrderBy.SelectedItem?.FieldAlias);
                // A sort field the user already exports is not fetched a second time.
                if (!existOrderbyField)
                {
                    // Add the order by
                    var field = type.GetByAlias(model.OrderBy.SelectedItem?.FieldAlias);
                    additionalFields.Add(new MemberFieldInfo(field.PropertyId, field.DatatypeNodeId, model.OrderBy.SelectedItem?.FieldAlias));
                }
            }
            #endregion

            #region Loads all fields set in the criteria

            // Add the field that is used in the conditional properties
            foreach (ExportFilterItem filterItem in model.ExportFilter.Items.Where(o => !string.IsNullOrWhiteSpace(o.FieldAlias)))
            {
                // Filter fields are checked against the user-selected fields only.
                var existConditionalField = memberTypeFields.Any(o => o.Alias == filterItem.FieldAlias);
                if (!existConditionalField)
                {
                    // Add the criteria field
                    var field = type.GetByAlias(filterItem.FieldAlias);
                    additionalFields.Add(new MemberFieldInfo(field.PropertyId, field.DatatypeNodeId, filterItem.FieldAlias));
                }
            }

            #endregion

            // Names of the member groups the user ticked, passed to the query.
            var groups = model.MemberGroups.ListItems
                .Where(o => o.Selected)
                .Select(o => o.Name)
                .ToList();

            // The first provider whose extensions include the extension of the chosen format's file
            // name wins, so provider order decides ties.
            var exportProvider = ExportProviderFactory.GetExportProviders()
                .FirstOrDefault(o => o.HandlesFileExtensions.Contains(Path.GetExtension(model.FileName)));
            
            // Path.GetExtension keeps the dot, so "members.csv" is matched as ".csv"; with no
            // match the method simply returns.
            if (exportProvider != null) // Make sure we have an export provider
            { 
                var fieldsToExport = type.Fields.FindAll(delegate(MemberField field) { return memberTypeFields.Exists(f => f.Alias == field.Alias); });

                memberTypeFields.AddRange(additionalFields);

                // Every filter row becomes a criterion, even one with a blank alias; FieldType is
                // the matching field's DataColumn, or null when no field matches.
                foreach (var filterItem in model.ExportFilter.Items)
                {
                    memberCriterias.Add(new MemberCriteriaInfo()
                    {
                        Value = filterItem.Value,
                        FieldAlias = filterItem.FieldAlias,
                        Operator = filterItem.Operator,
                        FieldType = memberTypeFields.FirstOrDefault(memberTypeFieldInfo => memberTypeFieldInfo.Alias == filterItem.FieldAlias)?.DataColumn
                    });
                }

                #endregion

                // On a trial licence the row limit is 200, otherwise 0 is passed; the order-by
                // alias may be null.
                var reader = MemberData.GetAllMembers(memberTypeFields,
                    groups,
                    model.MemberType.SelectedItem,
                    MemberExport.Core.ProductLicense.Instance.IsTrial() ? 200 : 0, // Limit to 200 records if on trial
                    emailSelected,
                    model.OrderBy.SelectedItem?.FieldAlias,
                    model.OrderBy.SortDirection.ToString(),
                    memberCriterias);
                // The reader is disposed once Export returns or throws.
                using (reader)
                {
                    exportProvider.Export(model, fieldsToExport, reader);
                }
            }
        }
    }
}
