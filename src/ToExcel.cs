/*
 * Exports a DataGridView to Excel. It writes the header texts and cell values as tab-separated
 * lines to a temporary text file, copies that text to the clipboard, deletes the file, and pastes
 * the clipboard into cell A1 of a new Excel workbook. The workbook is then shown and saved as a
 * timestamped .xls in the export folder. Both methods follow this path and differ only in which
 * columns get Excel's text format before the paste. The clipboard carries the data between the
 * file step and the paste, so the text must be copied before the paste runs.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace ToExcel
{
    public class ToExcel
    {
        /// <summary>
        /// Datagridview 導出至 EXCEL 文件
        ///</summary>  
        ///<param name="pGrid">DataGridView 名稱</param>  
        public static void DgvToExcel_IO(DataGridView pGrid)
        {
            // The parent folder is created before its subfolder, so the file written below has a
            // directory to go into.
            if (System.IO.Directory.Exists(@"c:\\MES Docs\\")==false)
                System.IO.Directory.CreateDirectory(@"c:\\MES Docs\\");

            if (System.IO.Directory.Exists(@"c:\\MES Docs\\MES Export\\") == false)
                System.IO.Directory.CreateDirectory(@"c:\\MES Docs\\MES Export\\");

            String tmpFileName = "ExcelTemp.txt";

            tmpFileName = @"c:\MES Docs\MES Export\" + tmpFileName;

            // A temp file left from an earlier export is removed, so CreateText starts from an
            // empty file.
            if (System.IO.File.Exists(tmpFileName))
            {
                System.IO.File.Delete(tmpFileName);
            }

            System.IO.StreamWriter tmpWriteText = System.IO.File.CreateText(tmpFileName);

            try
            {
                #region Headers Writhing...
                String strHeaderTabDelm = "";

                // Header texts are joined with tab characters (char 9), with no tab before the
                // first one, so headers A, B and C give "A\tB\tC".
                for (int i = 0; i < pGrid.ColumnCount; i++)
                {
                    if (i > 0)
                    {
                        strHeaderTabDelm += Convert.ToChar(9);
                    }
                    strHeaderTabDelm += pGrid.Columns[i].HeaderText;
                }

                tmpWriteText.WriteLine(strHeaderTabDelm);
                #endregion

                #region Each Data Writhing...

                // Each grid row becomes one line, built the same way as the header.
                // Convert.ToString turns a null cell value into an empty string, so every line
                // keeps one field per column.
                for (int i = 0; i < pGrid.Rows.Count; i++)
                {
                    String strDataTabDelm = "";

                    for (int j = 0; j < pGrid.Columns.Count; j++)
                    {
                        if (j > 0)
                        {
                            strDataTabDelm += Convert.ToChar(9);
                        }
			strDataTabDelm += Convert.ToString(pGrid.Rows[i].Cells[j].Value);
                    }

                    tmpWriteText.WriteLine(strDataTabDelm);
                }

                #endregion

            }
            catch (Exception pEx)
            {
                // After a write error the message is shown and the method carries on, so whatever
                // lines were already written still reach the clipboard and the workbook.
                MessageBox.Show(pEx.ToString());
    
            }
            finally
            {
                // Closing flushes the writer, and ReadAllText below only sees the full text after
                // this.
                tmpWriteText.Close();
            }

            String tmpStr=System.IO.File.ReadAllText(tmpFileName);
            
            // Excel reads this text back at the paste into A1, where tabs split it into cells and
            // line breaks split it into rows.
            Clipboard.SetText(tmpStr);

            if (System.IO.File.Exists(tmpFileName))
            {
                System.IO.File.Delete(tmpFileName);
            }

            Object missingType = Type.Missing;

            Excel.Application excelApp = new Excel.ApplicationClass();
            Excel._Workbook excelWorkBook = excelApp.Application.Workbooks.Add(true);
            Excel.Sheets excelSheets = excelWorkBook.Worksheets;
            Excel._Worksheet excelWorkSheet = (Excel._Worksheet)excelSheets[1];
            
            Excel.Range tmpRange = excelWorkSheet.get_Range("A1", missingType);

            // "@" is Excel's text format. Setting it on every column before the paste keeps values
            // such as leading zeros or long digit strings as they were written, instead of turning
            // them into numbers or dates.
            excelApp.Columns.NumberFormatLocal = "@";

            excelWorkSheet.Paste(tmpRange, false);
            excelApp.Visible = true;

            // The millisecond part keeps two exports made within the same second from getting the
            // same file name.
            tmpFileName = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss.fff") + ".xls";

            // xlWorkbookNormal saves in the legacy binary workbook format, which matches the .xls
            // extension.
            excelApp.ActiveWorkbook.SaveAs(@"c:\MES Docs\MES Export\" + tmpFileName, Excel.XlFileFormat.xlWorkbookNormal, null, null, false, false, Excel.XlSaveAsAccessMode.xlNoChange, null, null, null, null);

            GC.Collect();
        }

        /// <summary>
        /// Datagridview 導出至 EXCEL 文件
        ///</summary>  
        ///<param name="pGrid">DataGridView 名稱</param>  
        ///<param name="strCHAR">指定設定文字欄位. 靠欄位HEADER [ ex:"aaa,bbb,ccc,ddd,eee,fff"] </param>
        public static void DgvToExcel_IO_Char(DataGridView pGrid,string strCHAR)
        {
            #region 先文字檔

            // The text file and clipboard steps are the same as in DgvToExcel_IO; only the
            // number-format step below is different.
            if (System.IO.Directory.Exists(@"c:\\MES Docs\\") == false)
                System.IO.Directory.CreateDirectory(@"c:\\MES Docs\\");

            if (System.IO.Directory.Exists(@"c:\\MES Docs\\MES Export\\") == false)
                System.IO.Directory.CreateDirectory(@"c:\\MES Docs\\MES Export\\");

            String tmpFileName = "ExcelTemp.txt";

            tmpFileName = @"c:\MES Docs\MES Export\" + tmpFileName;

            if (System.IO.File.Exists(tmpFileName))
            {
                System.IO.File.Delete(tmpFileName);
            }

            System.IO.StreamWriter tmpWriteText = System.IO.File.CreateText(tmpFileName);

            try
            {
                #region Headers Writhing...
                String strHeaderTabDelm = "";

                for (int i = 0; i < pGrid.ColumnCount; i++)
                {
                    if (i > 0)
                    {
                        strHeaderTabDelm += Convert.ToChar(9);
                    }
                    strHeaderTabDelm += pGrid.Columns[i].HeaderText;
                }

                tmpWriteText.WriteLine(strHeaderTabDelm);
                #endregion

                #region Each Data Writhing...

                for (int i = 0; i < pGrid.Rows.Count; i++)
                {
                    String strDataTabDelm = "";

                    for (int j = 0; j < pGrid.Columns.Count; j++)
                    {
                        if (j > 0)
                        {
                            strDataTabDelm += Convert.ToChar(9);
                        }
                        strDataTabDelm += Convert.ToString(pGrid.Rows[i].Cells[j].Value);
                    }

                    tmpWriteText.WriteLine(strDataTabDelm);
                }

                #endregion

            }
            catch (Exception pEx)
            {
                MessageBox.Show(pEx.ToString());

            }
            finally
            {
                tmpWriteText.Close();
            }

            String tmpStr = System.IO.File.ReadAllText(tmpFileName);

            Clipboard.SetText(tmpStr);

            if (System.IO.File.Exists(tmpFileName))
            {
                System.IO.File.Delete(tmpFileName);
            }

            #endregion

            #region 轉至EXCEL檔
            Object missingType = Type.Missing;

            Excel.Application excelApp = new Excel.ApplicationClass();
            Excel._Workbook excelWorkBook = excelApp.Application.Workbooks.Add(true);
            Excel.Sheets excelSheets = excelWorkBook.Worksheets;
            Excel._Worksheet excelWorkSheet = (Excel._Worksheet)excelSheets[1];

            Excel.Range tmpRange = excelWorkSheet.get_Range("A1", missingType);

            #region 設定 NumberFormat 靠 Header [ Col A = i ... Col AA = zz -> excel 限制 256 欄位]...

            // strCHAR is a comma list of column letters. For example, "a, c ,," yields the ranges
            // "A:A" and "C:C" after trimming and upper-casing, and blank entries are skipped. Only
            // those columns are set to text, while the others keep Excel's default format, so
            // numbers in them are converted.
            string[] strCHARs = strCHAR.Trim().Split(',');

            foreach (string strData in strCHARs)
            {
                if ( !strData.Trim().Equals(""))
                    excelWorkSheet.get_Range(strData.Trim().ToUpper() + ":" + strData.Trim().ToUpper(),Type.Missing).NumberFormatLocal = "@";
            }

            #endregion

            // The paste comes after the formats are set, so the chosen text columns keep the
            // pasted values exactly as they appear in the text.
            excelWorkSheet.Paste(tmpRange, false);
            excelApp.Visible = true;

            tmpFileName = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss.fff") + ".xls";

            excelApp.ActiveWorkbook.SaveAs(@"c:\MES Docs\MES Export\" + tmpFileName, Excel.XlFileFormat.xlWorkbookNormal, null, null, false, false, Excel.XlSaveAsAccessMode.xlNoChange, null, null, null, null);

            GC.Collect();
            #endregion
        }
    }
}
