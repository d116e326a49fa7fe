using NPOI.HSSF.UserModel;
using System.Data;
using System.IO;

namespace MarketingPlatform.Client
{
    public static class NPOIHelper
    {
        /// <summary>
        /// Writes the table to an .xls workbook of one sheet: the column names, then a row for each
        /// row of the table.
        /// </summary>
        public static void Export(DataTable table, string sheetName, string fileName)
        {
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet(sheetName);
            var header = sheet.CreateRow(0);
            for (var i = 0; i < table.Columns.Count; i++)
            {
                header.CreateCell(i).SetCellValue(table.Columns[i].ColumnName);
            }
            for (var r = 0; r < table.Rows.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    row.CreateCell(i).SetCellValue(table.Rows[r][i]?.ToString());
                }
            }
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }
    }
}
