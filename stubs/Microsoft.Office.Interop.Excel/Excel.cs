// Stand-in for Microsoft Excel and its interop assembly, which cannot run or be had here. It holds
// only the members that src/ToExcel.cs calls and does their work plainly in memory: column number
// formats, a paste of the clipboard's tab-separated text, and a save of the first worksheet as
// tab-separated lines. No COM, no window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143
    }

    public interface Application
    {
        Application Application { get; }
        Workbooks Workbooks { get; }
        Range Columns { get; }
        bool Visible { get; set; }
        _Workbook ActiveWorkbook { get; }
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks workbooks;

        public ApplicationClass()
        {
            workbooks = new Workbooks(this);
        }

        public Application Application { get { return this; } }
        public Workbooks Workbooks { get { return workbooks; } }
        public Range Columns { get { return new Range(ActiveWorkbook.FirstSheet, 1, 1, 0); } }
        public bool Visible { get; set; }
        public _Workbook ActiveWorkbook { get; internal set; }
    }

    public class Workbooks
    {
        private readonly ApplicationClass application;

        internal Workbooks(ApplicationClass application)
        {
            this.application = application;
        }

        /// <summary>
        /// Template is ignored here, while Excel bases the new workbook on it.
        /// </summary>
        public _Workbook Add(object Template)
        {
            application.ActiveWorkbook = new _Workbook();
            return application.ActiveWorkbook;
        }
    }

    public class _Workbook
    {
        private readonly Sheets worksheets = new Sheets();

        public Sheets Worksheets { get { return worksheets; } }

        internal _Worksheet FirstSheet { get { return (_Worksheet)worksheets[1]; } }

        /// <summary>
        /// Only Filename and FileFormat are used here, while Excel would also apply the password
        /// and the other options, and would write a binary workbook rather than text.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
        {
            // Like Excel, the save fails on a value that is not a file format it knows.
            if (!Enum.IsDefined(typeof(XlFileFormat), Convert.ToInt32(FileFormat)))
                throw new ArgumentException("Unknown file format: " + FileFormat, "FileFormat");
            List<string> lines = new List<string>();
            foreach (List<object> row in FirstSheet.Rows)
                lines.Add(string.Join("\t", row.ConvertAll(Convert.ToString)));
            File.WriteAllLines(Convert.ToString(Filename), lines);
        }
    }

    public class Sheets
    {
        private readonly List<_Worksheet> sheets = new List<_Worksheet> { new _Worksheet() };

        public object this[object Index]
        {
            get { return sheets[Convert.ToInt32(Index) - 1]; }
        }
    }

    public class _Worksheet
    {
        internal readonly List<List<object>> Rows = new List<List<object>>();
        private readonly Dictionary<int, object> columnFormats = new Dictionary<int, object>();
        private object everyColumnFormat;

        // "A1" is one cell; "B:B" or "AA:AC" are whole columns.
        public Range get_Range(object Cell1, object Cell2)
        {
            // Cell2 is ignored here, while Excel treats a given Cell2 as the opposite corner of
            // the range.
            string[] parts = Convert.ToString(Cell1).ToUpper().Split(':');
            int row, first, last;
            Parse(parts[0], out row, out first);
            Parse(parts[parts.Length - 1], out row, out last);
            return new Range(this, Math.Max(row, 1), first, last);
        }

        private static void Parse(string address, out int row, out int column)
        {
            column = 0;
            int i = 0;
            for (; i < address.Length && char.IsLetter(address[i]); i++)
                column = column * 26 + (address[i] - 'A' + 1);
            row = i < address.Length ? int.Parse(address.Substring(i)) : 0;
        }

        /// <summary>
        /// Link is ignored and only the clipboard's text is read, while Excel can paste other
        /// clipboard formats too.
        /// </summary>
        public void Paste(object Destination, object Link)
        {
            Range destination = (Range)Destination;
            string[] lines = Clipboard.GetText().Split('\n');
            int count = lines[lines.Length - 1].Length == 0 ? lines.Length - 1 : lines.Length;
            for (int i = 0; i < count; i++)
            {
                string[] cells = lines[i].EndsWith("\r") ? lines[i].Substring(0, lines[i].Length - 1).Split('\t') : lines[i].Split('\t');
                for (int j = 0; j < cells.Length; j++)
                    SetCell(destination.Row + i, destination.Column + j, cells[j]);
            }
        }

        private void SetCell(int row, int column, string text)
        {
            while (Rows.Count < row)
                Rows.Add(new List<object>());
            List<object> cells = Rows[row - 1];
            while (cells.Count < column)
                cells.Add(null);
            double number;
            if (!"@".Equals(FormatOf(column)) && double.TryParse(text, out number))
                cells[column - 1] = number;
            else
                cells[column - 1] = text;
        }

        internal object FormatOf(int column)
        {
            object format;
            return columnFormats.TryGetValue(column, out format) ? format : everyColumnFormat;
        }

        // A last column of 0 stands for every column of the sheet.
        internal void SetFormat(int first, int last, object format)
        {
            if (last == 0)
            {
                columnFormats.Clear();
                everyColumnFormat = format;
            }
            for (int column = first; column <= last; column++)
                columnFormats[column] = format;
        }
    }

    public class Range
    {
        private readonly _Worksheet sheet;
        internal readonly int Row, Column, LastColumn;

        internal Range(_Worksheet sheet, int row, int column, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastColumn = lastColumn;
        }

        /// <summary>
        /// Write-only here, while Excel's NumberFormatLocal can also be read.
        /// </summary>
        public object NumberFormatLocal
        {
            set { sheet.SetFormat(Column, LastColumn, value); }
        }
    }
}
