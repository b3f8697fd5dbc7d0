/*
 * Exports member rows from a data reader as an XLSX download, using the spreadsheet library's
 * workbook type. Row 0 of a single worksheet holds the column texts. Each reader row fills the
 * next row, column by column in the order of columns. Strings and dates get special cell handling,
 * so digit strings keep their leading zeros and dates show in the current culture. The workbook is
 * written to XLSX bytes and sent through WriteResponseBytes.
 */
namespace MemberExport.Library.ExportProviders.Excel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Threading;

    using DTG.Spreadsheet;

    using MemberExport.Library.Extensions;
    using MemberExport.Library.Helpers;
    using MemberExport.Library.Model;
    using MemberExport.Library.Types;

    [Serializable]
    public class ExcelProvider : ExportProviderBase
    {
        private string _licenseCode = Constants.License.User;

        public override void Export(ExportModel model, List<MemberField> columns, IDataReader reader)
        {
            int row = 0, column = 0;
            // The license code is set on the workbook type before any workbook is created.
            ExcelWorkbook.SetLicenseCode(_licenseCode);
            ExcelWorkbook book = new ExcelWorkbook();

            ExcelWorksheet sheet = book.Worksheets.Add("Member export");
            foreach (MemberField t in columns)
            {
                sheet.Cells[row, column].Value = t.Text;
                column++;
            }

            while (reader.Read())
            {
                row++;
                column = 0;
                foreach (MemberField t in columns)
                {
                    object value = ValueParser.Parse(reader[t.Alias], t);
                    
                    var cell = sheet.Cells[row, column];
                   
                    // Values that are neither string nor DateTime are passed through
                    // ValueParser.Parse a second time before they are assigned.
                    if (value is string)
                        SetStringCell(value, cell);
                    else if (value is DateTime)
                        SetDateCell(value, cell);
                    else
                        cell.Value = ValueParser.Parse(value, t);

                    column++;
                }
            }
            var stream = book.WriteXLSX();
            var response = stream.ToArray();
            WriteResponseBytes(response, ContentType, FileName);
        }

        private void SetDateCell(object value, ExcelCell cell)
        {
            cell.Value = value;
            cell.Style.StringFormat = GetDateFormat();
        }

        private string GetDateFormat()
        {
            // Joins the current thread culture's short date and short time patterns; under en-US
            // this gives "M/d/yyyy h:mm tt".
            return
                $"{Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern} {Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern}";
        }

        private void SetStringCell(object value, ExcelCell cell)
        {
            char zero = '0';
            string val = $"{value}";
            int intVal = 0;
            // NumberStyles.None accepts only plain digits. Strings with signs, spaces or
            // separators therefore stay text, as do empty strings and numbers beyond int range.
            if (int.TryParse(val, NumberStyles.None, CultureInfo.InvariantCulture, out intVal))
            {
                cell.Value = intVal;
                // The format has one zero per original character, so "00123" is stored as 123 with
                // format "00000" and still shows as 00123.
                cell.Style.StringFormat = string.Empty.PadLeft(val.Length, zero);
            }
            else
            {
                cell.Value = value;
            }
        }

        public override string Icon
        {
            get
            {
                return Constants.Export.Excel.Icon;
            }
        }

        public override string Name
        {
            get
            {
                return Constants.Export.Excel.ProviderName;
            }
        }

        public override string ContentType
        {
            get
            {
                return Constants.Export.Excel.ContentType;
            }
        }

        public override string FileName
        {
            get
            {
                return Constants.Export.Excel.FileName;
            }
        }
    }
}
