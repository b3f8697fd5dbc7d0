// Stand-in for the spreadsheet library (DTG.Spreadsheet): the workbook, handed on to ClosedXML.
// The licence code is taken and nothing is checked.
using System.IO;
using ClosedXML.Excel;

namespace DTG.Spreadsheet
{
    public class ExcelWorkbook
    {
        private readonly XLWorkbook _workbook = new XLWorkbook();

        public ExcelWorkbook()
        {
            Worksheets = new ExcelWorksheetCollection(_workbook);
        }

        public static void SetLicenseCode(string code) { }

        public ExcelWorksheetCollection Worksheets { get; }

        // The workbook as an .xlsx file.
        public MemoryStream WriteXLSX()
        {
            var stream = new MemoryStream();
            _workbook.SaveAs(stream);
            return stream;
        }
    }

    public class ExcelWorksheetCollection
    {
        private readonly XLWorkbook _workbook;

        internal ExcelWorksheetCollection(XLWorkbook workbook) { _workbook = workbook; }

        public ExcelWorksheet Add(string name) => new ExcelWorksheet(_workbook.Worksheets.Add(name));
    }
}
