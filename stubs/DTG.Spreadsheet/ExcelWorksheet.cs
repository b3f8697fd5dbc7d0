// Stand-in for the spreadsheet library (DTG.Spreadsheet): worksheet, cells (0-based row and
// column) and cell style, handed on to ClosedXML's worksheet and cells (1-based).
using ClosedXML.Excel;

namespace DTG.Spreadsheet
{
    public class ExcelWorksheet
    {
        internal ExcelWorksheet(IXLWorksheet sheet) { Cells = new ExcelCellCollection(sheet); }

        public ExcelCellCollection Cells { get; }
    }

    public class ExcelCellCollection
    {
        private readonly IXLWorksheet _sheet;

        internal ExcelCellCollection(IXLWorksheet sheet) { _sheet = sheet; }

        public ExcelCell this[int row, int column] => new ExcelCell(_sheet.Cell(row + 1, column + 1));
    }

    public class ExcelCell
    {
        private readonly IXLCell _cell;

        internal ExcelCell(IXLCell cell)
        {
            _cell = cell;
            Style = new ExcelStyle(cell);
        }

        // A value is stored as it is given: text stays text (ClosedXML's SetValue parses no text).
        public object Value
        {
            get => _cell.Value;
            set => _cell.SetValue(value);
        }

        public ExcelStyle Style { get; }
    }

    public class ExcelStyle
    {
        private readonly IXLCell _cell;

        internal ExcelStyle(IXLCell cell) { _cell = cell; }

        // The cell's number format, e.g. "000" or "M/d/yyyy h:mm tt".
        public string StringFormat
        {
            get => _cell.Style.NumberFormat.Format;
            set => _cell.Style.NumberFormat.Format = value;
        }
    }
}
