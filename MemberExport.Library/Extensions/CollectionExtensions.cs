/*
 * Helpers over the lists the export builds: string lists kept free of duplicates, member fields
 * filtered by the configured exclusions, and export-field lists rebuilt from a member type, with
 * each field's type taken from its property editor alias.
 */
namespace MemberExport.Library.Extensions
{
    using System.Collections.Generic;
    using System.Linq;

    using MemberExport.Library.Config;
    using MemberExport.Library.Members;
    using MemberExport.Library.Model;
    using MemberExport.Library.Types;

    public static class CollectionExtensions
    {
        public static void AddWhenNotExists(this List<string> items, string item)
        {
            // List<string>.Contains compares by exact, case-sensitive text, so "Email" and "email"
            // are both kept.
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }

        /// <summary>
        /// Fields whose alias the config file excludes are left out.
        /// </summary>
        public static void AddWhenNotExcluded(this List<MemberField> fields, MemberField field)
        {
            if (!SingleTon<Configuration>.Instance.ExcludePropertiesConfiguration.Contains(field.Alias))
            {
                fields.Add(field);
            }
        }

        public static string ToCsv(this List<string> items)
        {
            // Items are joined as they are, with no quoting, so an item that itself holds a comma
            // reads back as two items; an empty list gives an empty string.
            return string.Join(",", items);
        }

        /// <summary>
        /// Replaces the list with the fields of the member type, each typed by its property editor.
        /// </summary>
        public static void RenderFields(this List<ExportField> fields, string memberTypeAlias)
        {
            // Clearing first means a second call gives one set of fields, not two.
            fields.Clear();
            fields.AddRange(MemberLogic.GetMemberFields(memberTypeAlias).Select(x => new ExportField
            {
                FieldAlias = x.Alias,
                FieldName = x.Text,
                ExportFieldType = GetExportFieldType(x.PropertyEditorAlias)
            }));
        }

        private static ExportFieldType GetExportFieldType(string propertyEditorAlias)
        {
            // Any other alias gives String, including "Umbraco.Textbox", an unknown alias or null;
            // e.g. "Umbraco.Integer" gives Int and "Umbraco.TrueFalse" gives Boolean.
            switch (propertyEditorAlias)
            {
                case MemberExportConstants.PropertyEditorAlias.NumericEditor:
                    return ExportFieldType.Int;
                case MemberExportConstants.PropertyEditorAlias.DateTime:
                    return ExportFieldType.Datetime;
                case MemberExportConstants.PropertyEditorAlias.TrueOrFalse:
                    return ExportFieldType.Boolean;
                default:
                    return ExportFieldType.String;
            }
        }
    }
}
