using System;
using System.Data;
using System.Web.UI.WebControls;
using System.IO;
using System.Web.UI;

namespace ToExcel
{
    /// <summary>
    /// Each call builds the whole table in one string, and any exception becomes "", so the caller
    /// cannot tell a failure from an empty table with no header.
    /// </summary>
    public class SaveToExcel
    {

        public SaveToExcel()
        {
        }

        /// <summary>
        /// Convert a specified datatable to excel,same as datagrid
        /// </summary>
        /// <param name="tb">specified datatable</param>
        /// <param name="notcloumn">not export to excel fo specified cloumn(it's a Index array)</param>
        /// <param name="isfiledname">is export fieldname,true/false</param>
        /// <returns>tab-separated text, or an empty string on failure</returns>
        public string TBToExcel(DataTable tb, int[] notcloumn, bool isfiledname)
        {
            try
            {
                int rowsCount = tb.Rows.Count, colsCount = tb.Columns.Count;
                string sContent = "";//DataGrid text
                if (isfiledname)
                {
                    // The header row uses the same skip test as the data rows below, so header and
                    // values stay aligned. For example, with columns A, B, C and notcloumn {1},
                    // the header is "A\tC\t\n".
                    for (int i = 0; i <= colsCount - 1; i++)
                    {
                        bool notexp = true;//is export to excel
                        // A null notcloumn throws here, and the catch turns that into an empty
                        // string rather than an error. An index outside 0..colsCount-1 matches
                        // nothing, and a repeated index has the same effect as listing it once.
                        foreach (int j in notcloumn)
                        {
                            if (j == i)
                            {
                                notexp = false;
                                break;
                            }
                        }
                        if (notexp)
                            sContent = sContent + tb.Columns[i].ToString() + "\t";
                    }
                    sContent += "\n";
                }
                for (int i = 0; i <= rowsCount - 1; i++)
                {
                    for (int j = 0; j <= colsCount - 1; j++)
                    {
                        bool notexp = true;//is export to excel
                        foreach (int k in notcloumn)
                        {
                            if (k == j)
                            {
                                notexp = false;
                                break;
                            }
                        }
                        if (notexp)
                            sContent = sContent + Convert.ToString(tb.Rows[i][j]) + "\t";
                    }
                    sContent += "\n";
                }
                // Cells are joined without escaping, so a value containing a tab or newline shifts
                // columns or splits rows in the output. Every kept cell, the last included, is
                // followed by a tab, and each row ends with "\n".
                return sContent.Replace("&nbsp;", "");
            }
            catch (Exception )
            {
                return "";
            }
        }

        /// <summary>
        /// Convert a specified DataGrid to excel
        /// </summary>
        /// <param name="dg">DataGrid from specified</param>
        /// <returns>rendered html, or an empty string on failure</returns>
        public string BandDGToExcel(DataGrid dg)
        {
            try
            {
                // Sorting and paging are switched off before rendering so that every bound row is
                // written rather than the current page only. These settings are left changed on
                // the grid after the call.
                dg.Visible = true;
                dg.AllowSorting = false;
                dg.AllowPaging = false;
                StringWriter sw = new StringWriter();
                HtmlTextWriter htmlWriter = new HtmlTextWriter(sw);
                dg.RenderControl(htmlWriter);//显示为table(html格式)
                // Removing the "&nbsp;" placeholders keeps literal entity text out of empty cells.
                return sw.ToString().Replace("&nbsp;", "");
            }
            catch (Exception )
            {
                return "";
            }
        }

        /// <summary>
        /// Convert a specified datatable to excel,same as datagrid.按列名称输出
        /// </summary>
        /// <param name="tb">specified datatable</param>
        /// <param name="notcloumn">不需要导出的列名 string[](it's a column name array)</param>
        /// <param name="isfiledname">is export fieldname,true/false</param>
        /// <returns>tab-separated text, or an empty string on failure</returns>
        public string TBToExcel_filename(DataTable tb, string[] notcloumn, bool isfiledname)
        {
            try
            {
                int rowsCount = tb.Rows.Count, colsCount = tb.Columns.Count;
                string sContent = "";//DataGrid text
                if (isfiledname)
                {
                    for (int i = 0; i <= colsCount - 1; i++)
                    {
                        bool notexp = true;//is export to excel
                        // Names come from the column's ToString, which gives the Caption. If a
                        // caption was set, it is what notcloumn must match and what the header
                        // shows.
                        string sColumnname = Convert.ToString(tb.Columns[i]);
                        // Names are compared with ==, so the match is ordinal and case-sensitive.
                        // A name that differs only in case from a column name is still exported.
                        foreach (string j in notcloumn)
                        {
                            if (j == sColumnname)
                            {
                                notexp = false;
                                break;
                            }
                        }
                        if (notexp)
                            sContent = sContent + sColumnname + "\t";
                    }
                    sContent += "\n";
                }
                for (int i = 0; i <= rowsCount - 1; i++)
                {
                    for (int j = 0; j <= colsCount - 1; j++)
                    {
                        bool notexp = true;//is export to excel
                        string sColumnname = Convert.ToString(tb.Columns[j]);
                        foreach (string k in notcloumn)
                        {
                            if (k == sColumnname)
                            {
                                notexp = false;
                                break;
                            }
                        }
                        if (notexp)
                            sContent = sContent + Convert.ToString(tb.Rows[i][j]) + "\t";
                    }
                    sContent += "\n";
                }
                return sContent.Replace("&nbsp;", "");
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
