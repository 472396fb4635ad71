// Stand-in for GemBox.Spreadsheet's ExcelFile, worksheets, rows, cells and ExtractToDataTable:
// reads an .xls or .xlsx workbook through ExcelDataReader.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using ExcelDataReader;

namespace GemBox.Spreadsheet
{
    public class ExcelFile
    {
        static ExcelFile()
        {
            // .xls files carry their text in Windows code pages.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private ExcelFile()
        {
        }

        public List<ExcelWorksheet> Worksheets { get; } = new List<ExcelWorksheet>();

        /// <summary>Reads every sheet of the workbook, with each cell's value.</summary>
        public static ExcelFile Load(string pPath)
        {
            var vFile = new ExcelFile();
            using (FileStream vStream = File.Open(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader vReader = ExcelReaderFactory.CreateReader(vStream))
            {
                do
                {
                    var vRows = new List<ExcelRow>();
                    while (vReader.Read())
                    {
                        var vValues = new object[vReader.FieldCount];
                        for (int i = 0; i < vValues.Length; i++)
                            vValues[i] = vReader.GetValue(i);
                        vRows.Add(new ExcelRow(vValues));
                    }

                    vFile.Worksheets.Add(new ExcelWorksheet(vReader.Name, vRows));
                } while (vReader.NextResult());
            }

            return vFile;
        }
    }

    public class ExcelWorksheet
    {
        internal ExcelWorksheet(string pName, List<ExcelRow> pRows)
        {
            Name = pName;
            Rows = new ExcelRowCollection(pRows);
        }

        public string Name { get; }

        public ExcelRowCollection Rows { get; }

        /// <summary>
        /// Adds one table row per sheet row from StartRow on, at most NumberOfRows and no further
        /// than the sheet goes; the table's columns take the cells from StartColumn on, in order.
        /// </summary>
        public void ExtractToDataTable(DataTable pTable, ExtractToDataTableOptions pOptions)
        {
            int vEnd = System.Math.Min(Rows.Count, pOptions.StartRow + pOptions.NumberOfRows);
            for (int vRowIndex = pOptions.StartRow; vRowIndex < vEnd; vRowIndex++)
            {
                DataRow vDataRow = pTable.NewRow();
                for (int vColumn = 0; vColumn < pTable.Columns.Count; vColumn++)
                    vDataRow[vColumn] = Rows[vRowIndex].Cell(pOptions.StartColumn + vColumn) ?? System.DBNull.Value;
                pTable.Rows.Add(vDataRow);
            }
        }
    }

    public class ExcelRowCollection
    {
        private readonly List<ExcelRow> _rows;

        internal ExcelRowCollection(List<ExcelRow> pRows)
        {
            _rows = pRows;
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        /// <summary>A row past the sheet's end is empty.</summary>
        public ExcelRow this[int pIndex]
        {
            get { return pIndex < _rows.Count ? _rows[pIndex] : new ExcelRow(new object[0]); }
        }
    }

    public class ExcelRow
    {
        private readonly object[] _values;

        internal ExcelRow(object[] pValues)
        {
            _values = pValues;
        }

        /// <summary>The cells from the first column to the row's last one that holds a value.</summary>
        public IEnumerable<ExcelCell> AllocatedCells
        {
            get
            {
                int vCount = _values.Length;
                while (vCount > 0 && _values[vCount - 1] == null)
                    vCount--;
                return _values.Take(vCount).Select(pV => new ExcelCell(pV)).ToList();
            }
        }

        internal object Cell(int pColumn)
        {
            return pColumn < _values.Length ? _values[pColumn] : null;
        }
    }

    public class ExcelCell
    {
        internal ExcelCell(object pValue)
        {
            Value = pValue;
        }

        public object Value { get; }
    }

    public class ExtractToDataTableOptions
    {
        public ExtractToDataTableOptions(int pStartRow, int pStartColumn, int pNumberOfRows)
        {
            StartRow = pStartRow;
            StartColumn = pStartColumn;
            NumberOfRows = pNumberOfRows;
        }

        public int StartRow { get; }
        public int StartColumn { get; }
        public int NumberOfRows { get; }
    }
}
