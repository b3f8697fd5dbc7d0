/*
 * Exports member rows from a data reader as a CSV download. The header comes from each column's
 * Text. Each row holds the reader value under each column's Alias, after ValueParser.Parse. The
 * finished string is sent with the provider's content type and file name.
 */
namespace MemberExport.Library.ExportProviders.CSV
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using MemberExport.Library.Csv;
    using MemberExport.Library.Extensions;
    using MemberExport.Library.Helpers;
    using MemberExport.Library.Model;
    using MemberExport.Library.Types;

    [Serializable]
    public class CSVProvider : ExportProviderBase
    {
        public override void Export(ExportModel model, List<MemberField> columns, IDataReader reader)
        {
            // Field separator and text indicator come from the items selected in the export model.
            var csv = new CsvWriter(model.FieldSeperator.SelectedItem, model.TextIndicator.SelectedItem);

            foreach (MemberField column in columns)
            {
                csv.Columns.Add(column.Text);
            }

            // The reader is read to its end here, and values are added in the same order as the
            // header columns.
            while (reader.Read())
            {
                var values = new List<object>();
                foreach (MemberField column in columns)
                {
                    values.Add(ValueParser.Parse(reader[column.Alias], column));
                }
                csv.Add(values.ToArray());
            }

            WriteResponseString(csv.Parse(), ContentType, FileName);
        }

        public override string Icon
        {
           get { return Constants.Export.Csv.Icon; }
        }

        public override string Name
        {
            get
            {
                return Constants.Export.Csv.ProviderName;
            }
        }

        public override string ContentType
        {
            get
            {
                return Constants.Export.Csv.ContentType;
            }
        }

        public override string FileName
        {
            get
            {
                return Constants.Export.Csv.FileName;
            }
        }
    }
}
