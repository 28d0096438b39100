/*
 * Writes a DataTable to an Excel file and reads a sheet back as a DataTable of strings, choosing
 * the format from the file name. The workbook opened by either call is kept in a field until
 * Dispose closes it, so an instance should be disposed after use. Both methods catch every
 * exception and report failure as -1 or null instead of throwing.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Data;
using System.IO;

namespace CommonUtility
{
    /// <summary>
    /// Excel 读写（NPOI）：.xlsx 用 XSSF，其余用 HSSF（.xls）
    /// </summary>
    public class NPOIExcelHelper : IDisposable
    {
        private readonly string fileName;
        private IWorkbook workbook;

        public NPOIExcelHelper(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// 将 DataTable 写入新文件，返回写入的行数（含标题行），失败返回 -1
        /// </summary>
        public int DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            try
            {
                // The extension test ignores case, so "a.XLSX" gets XSSF. Any other extension,
                // including none, gets the older HSSF format.
                workbook = ".xlsx".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet(sheetName);
                // count is both the next row index and the number of rows written. With a header
                // and 3 data rows it ends at 4.
                int count = 0;
                if (isColumnWritten)
                {
                    IRow header = sheet.CreateRow(count++);
                    for (int j = 0; j < data.Columns.Count; j++)
                        header.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                }
                foreach (DataRow dr in data.Rows)
                {
                    IRow row = sheet.CreateRow(count++);
                    for (int j = 0; j < data.Columns.Count; j++)
                    {
                        // Numeric types from SByte to Decimal become numeric cells. Booleans,
                        // dates and DBNull become text, with DBNull written as an empty string.
                        TypeCode code = Convert.GetTypeCode(dr[j]);
                        if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                            row.CreateCell(j).SetCellValue((double)Convert.ToDecimal(dr[j]));//经 decimal，12.35f 写为 12.35
                        else
                            row.CreateCell(j).SetCellValue(dr[j].ToString());
                    }
                }
                // File.Create overwrites any existing file of that name. Rows are built in memory
                // first, so a failure while filling cells creates no file.
                using (FileStream fs = File.Create(fileName))
                {
                    workbook.Write(fs);
                }
                return count;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 读取工作表（找不到 sheetName 时读第一个）为 DataTable，单元格取文本；失败返回 null
        /// </summary>
        public DataTable ExcelToDataTable(string sheetName, bool isFirstRowColumn)
        {
            try
            {
                using (FileStream fs = File.OpenRead(fileName))
                {
                    // WorkbookFactory detects .xls or .xlsx from the content, not the extension.
                    // The stream can close right away because the workbook has already been loaded
                    // from it.
                    workbook = WorkbookFactory.Create(fs);
                }
                // A null or unknown sheet name falls back to the first sheet.
                ISheet sheet = (sheetName == null ? null : workbook.GetSheet(sheetName)) ?? workbook.GetSheetAt(0);
                DataTable data = new DataTable();
                int cellCount = 0;
                // LastCellNum is one past the last cell index, so it serves as a column count. The
                // widest row decides the count, so rows of 2 and 5 cells give 5 columns.
                for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row != null)
                        cellCount = Math.Max(cellCount, row.LastCellNum);
                }
                IRow first = sheet.GetRow(sheet.FirstRowNum);
                for (int j = 0; j < cellCount; j++)
                {
                    ICell cell = isFirstRowColumn && first != null ? first.GetCell(j) : null;
                    // With no header row, or a blank header cell, the name is null and DataTable
                    // assigns a default such as Column1. Duplicate header texts make Add throw, so
                    // the method returns null.
                    data.Columns.Add(cell == null ? null : cell.ToString());
                }
                for (int i = isFirstRowColumn ? sheet.FirstRowNum + 1 : sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // Missing physical rows are skipped, so blank lines in the sheet do not become
                    // empty DataRows.
                    if (row == null)
                        continue;
                    DataRow dr = data.NewRow();
                    for (int j = 0; j < cellCount; j++)
                    {
                        ICell cell = row.GetCell(j);
                        // Absent cells stay DBNull; present ones hold the text from
                        // ICell.ToString.
                        if (cell != null)
                            dr[j] = cell.ToString();
                    }
                    data.Rows.Add(dr);
                }
                return data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Dispose()
        {
            if (workbook != null)
            {
                workbook.Close();
                workbook = null;
            }
        }
    }
}
