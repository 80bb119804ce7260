/*
 * Checks the three SaveToExcel text builders on one 3-by-2 table. The expected strings end each
 * row with a tab and a bare \n, and they include the header row only when the last argument is
 * true.
 */
using System.Data;
using System.Web.UI.WebControls;
using Xunit;

namespace ToExcel.Tests
{
    public class SaveToExcelTests
    {
        private static DataTable Table()
        {
            DataTable table = new DataTable();
            table.Columns.Add("A");
            table.Columns.Add("B");
            table.Columns.Add("C");
            table.Rows.Add("1", "2", "3");
            table.Rows.Add("4", "", "6");
            return table;
        }

        [Fact]
        public void TBToExcel_LeavesOutColumnsByIndex()
        {
            SaveToExcel save = new SaveToExcel();

            Assert.Equal("A\tC\t\n1\t3\t\n4\t6\t\n", save.TBToExcel(Table(), new[] { 1 }, true));
            Assert.Equal("1\t3\t\n4\t6\t\n", save.TBToExcel(Table(), new[] { 1 }, false));
            // A null list of columns to drop yields an empty string rather than the whole table.
            Assert.Equal("", save.TBToExcel(Table(), null, true));
        }

        [Fact]
        public void TBToExcel_filename_LeavesOutColumnsByName()
        {
            SaveToExcel save = new SaveToExcel();

            Assert.Equal("A\tC\t\n1\t3\t\n4\t6\t\n", save.TBToExcel_filename(Table(), new[] { "B" }, true));
            // The test expects names to be matched case-sensitively, so "b" drops nothing.
            Assert.Equal("A\tB\tC\t\n1\t2\t3\t\n4\t\t6\t\n", save.TBToExcel_filename(Table(), new[] { "b" }, true));
        }

        [Fact]
        public void BandDGToExcel_RendersBoundRowsAsHtmlTable()
        {
            DataGrid grid = new DataGrid();
            grid.DataSource = Table();
            grid.DataBind();

            string html = new SaveToExcel().BandDGToExcel(grid);

            Assert.Contains("<table", html);
            // Line breaks and tabs are stripped so the check does not depend on how the HTML is
            // laid out.
            Assert.Contains("<td>4</td><td></td><td>6</td>", html.Replace("\r", "").Replace("\n", "").Replace("\t", ""));
            Assert.DoesNotContain("&nbsp;", html);
        }
    }
}
