/*
 * Runs the export helpers on small sample data and prints each result. Both grid exports write
 * .xls files into the current folder, and these are found by comparing folder listings. The
 * DataTable calls return text, and the web DataGrid bound to the same table is rendered to HTML.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            DataGridView grid = new DataGridView();
            // Keeps the blank new-row placeholder out of the rows that get exported.
            grid.AllowUserToAddRows = false;
            grid.Columns.Add("a", "Item");
            grid.Columns.Add("b", "Lot");
            grid.Columns.Add("c", "Qty");
            grid.Rows.Add("A-100", "007", "12");
            grid.Rows.Add("B-200", "010", "5");

            // The listing is taken before the exports so that Except leaves only the files they
            // create.
            string[] before = Directory.GetFiles(".", "*.xls");
            ToExcel.ToExcel.DgvToExcel_IO(grid);
            ToExcel.ToExcel.DgvToExcel_IO_Char(grid, "a");
            foreach (string file in Directory.GetFiles(".", "*.xls").Except(before).OrderBy(f => f))
                Console.WriteLine(Path.GetFileName(file) + ":" + Environment.NewLine + File.ReadAllText(file));

            DataTable table = new DataTable();
            table.Columns.Add("Item");
            table.Columns.Add("Lot");
            table.Columns.Add("Qty");
            table.Rows.Add("A-100", "007", "12");
            table.Rows.Add("B-200", "", "5");

            ToExcel.SaveToExcel save = new ToExcel.SaveToExcel();
            // Index 1 is the Lot column, counted from zero.
            Console.WriteLine("TBToExcel without column 1:" + Environment.NewLine + save.TBToExcel(table, new[] { 1 }, true));
            Console.WriteLine("TBToExcel_filename without Qty:" + Environment.NewLine + save.TBToExcel_filename(table, new[] { "Qty" }, true));

            System.Web.UI.WebControls.DataGrid dataGrid = new System.Web.UI.WebControls.DataGrid();
            dataGrid.DataSource = table;
            dataGrid.DataBind();
            Console.WriteLine("BandDGToExcel:" + Environment.NewLine + save.BandDGToExcel(dataGrid));
        }
    }
}
