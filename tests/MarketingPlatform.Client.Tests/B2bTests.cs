/*
 * Checks two parts of the B2B account screen. NPOIHelper.Export must write a DataTable to an .xls
 * sheet with the header row first. B2bAccountAddViewModel must report field errors only once
 * ShouldValidate is on, with FirstErrorMessage set by the order in which fields are asked.
 */
using MarketingPlatform.Client.Keywords;
using NPOI.HSSF.UserModel;
using System.Data;
using System.IO;
using Xunit;

namespace MarketingPlatform.Client.Tests
{
    public class B2bTests
    {
        [Fact]
        public void ExportWritesHeaderAndRowsToXls()
        {
            var table = new DataTable();
            table.Columns.Add("序号");
            table.Columns.Add("B2B网站名称");
            table.Rows.Add("1", "网站一");
            // A null cell must not stop the export; for this row only its first cell and the row
            // count are checked.
            table.Rows.Add("2", null);
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");

            NPOIHelper.Export(table, "B2B账号", fileName);

            using (var stream = File.OpenRead(fileName))
            {
                var sheet = new HSSFWorkbook(stream).GetSheet("B2B账号");
                Assert.Equal("B2B网站名称", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("网站一", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal("2", sheet.GetRow(2).GetCell(0).StringCellValue);
                // LastRowNum is zero-based, so 2 means the header row plus the two data rows.
                Assert.Equal(2, sheet.LastRowNum);
            }
            File.Delete(fileName);
        }

        [Fact]
        public void AddViewModelValidatesOnlyWhenAskedAndKeepsTheFirstError()
        {
            var model = new B2bAccountAddViewModel();
            Assert.Equal("", model["Name"]);
            Assert.False(model.HasError);

            model.ShouldValidate = true;
            Assert.Equal("“B2B网站名称”是必填项！", model["Name"]);
            Assert.Equal("“网址”是必填项！", model["Website"]);
            Assert.Equal("", model["StoreAddress"]);
            Assert.Equal("“B2B网站名称”是必填项！", model.FirstErrorMessage);

            model.Website = "http://";
            Assert.Equal("“网址”格式不正确！", model["Website"]);
            model.Website = "www.example.com";
            Assert.Equal("", model["Website"]);

            // Reset clears the errors but leaves ShouldValidate on. Password, the first field
            // asked after the reset, then becomes FirstErrorMessage, in place of Name.
            model.Reset();
            Assert.False(model.HasError);
            Assert.Equal("“密码”是必填项！", model["Password"]);
            Assert.Equal("“密码”是必填项！", model.FirstErrorMessage);
        }
    }
}
