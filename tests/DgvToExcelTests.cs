/*
 * Runs both DataGridView exports inside a fresh temporary folder made the current directory. Each
 * test checks, line by line as tab-separated text, the one .xls file the export leaves there.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ToExcel.Tests
{
    // Both exports share the fixed temp file name and the clipboard, so they stay in one class and
    // never run in parallel.
    public class DgvToExcelTests : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own empty folder, and
        /// Dispose restores the old directory before deleting it.
        /// </summary>
        public DgvToExcelTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(folder, true);
        }

        private static DataGridView Grid()
        {
            DataGridView grid = new DataGridView();
            grid.AllowUserToAddRows = false;
            grid.Columns.Add("a", "A");
            grid.Columns.Add("b", "B");
            grid.Columns.Add("c", "C");
            // The "007" cells show whether a column was kept as text, since a number column turns
            // them into 7.
            grid.Rows.Add("007", "007", "x");
            grid.Rows.Add("1", "2", "");
            return grid;
        }

        private string[] SavedLines()
        {
            string[] saved = Directory.GetFiles(folder, "*.xls");
            Assert.Single(saved);
            return File.ReadAllLines(saved[0]);
        }

        [Fact]
        public void DgvToExcel_IO_KeepsEveryColumnAsText()
        {
            ToExcel.DgvToExcel_IO(Grid());

            Assert.Equal(new[] { "A\tB\tC", "007\t007\tx", "1\t2\t" }, SavedLines());
            Assert.Equal("A\tB\tC" + Environment.NewLine + "007\t007\tx" + Environment.NewLine + "1\t2\t" + Environment.NewLine, Clipboard.GetText());
            Assert.Empty(Directory.GetFiles(folder, "*ExcelTemp.txt"));
        }

        [Fact]
        public void DgvToExcel_IO_Char_KeepsOnlyNamedColumnsAsText()
        {
            // Only column b should stay text; the blank entries after the commas are expected to
            // name no column.
            ToExcel.DgvToExcel_IO_Char(Grid(), "b, ,");

            Assert.Equal(new[] { "A\tB\tC", "7\t007\tx", "1\t2\t" }, SavedLines());
        }
    }
}
