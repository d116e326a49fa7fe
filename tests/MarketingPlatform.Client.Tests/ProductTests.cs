/*
 * Tests the product module's client logic: ProductInfoViewModel validation, the actions a product
 * record allows in each status, how BusinessHelper.GetProductKeywords splits a keyword string, and
 * how Util.GetEncoding picks the encoding of a keyword file.
 */
using MarketingPlatform.Client.Keywords;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace MarketingPlatform.Client.Tests
{
    public class ProductTests
    {
        [Fact]
        public void ProductInfoViewModelChecksOnlyWhenAskedAndDraftsSkipRequiredChecks()
        {
            var model = new ProductInfoViewModel();
            Assert.Equal("", model["ProductName"]);
            Assert.False(model.HasError);

            model.ShouldValidate = true;
            Assert.Equal("“产品名称”是必填项！", model["ProductName"]);
            Assert.Equal("“产品图片”是必选项！", model["HasProductImage"]);
            Assert.Equal("“产品名称”是必填项！", model.FirstErrorMessage);

            // After Reset with IsSaveDraft set, the required-field checks give nothing, but the
            // length and count limits still apply, and ShouldValidate is still on.
            model.Reset();
            model.IsSaveDraft = true;
            Assert.Equal("", model["ProductName"]);
            Assert.Equal("", model["HasProductImage"]);
            Assert.False(model.HasError);
            // Sixteen characters, one over the limit of 15.
            model.BrandName = new string('牌', 16);
            Assert.Equal("“品牌名称”最长 15 个字符！", model["BrandName"]);
            // 201 keywords joined by the full-width comma, one over the limit of 200, so that
            // comma must count as a separator.
            model.ProductKeywords = string.Join("，", Enumerable.Range(0, 201).Select(i => "词" + i));
            Assert.Equal("“产品关键词”最多 200 个！", model["ProductKeywords"]);
            Assert.Equal("“品牌名称”最长 15 个字符！", model.FirstErrorMessage);
        }

        /// <summary>
        /// Each row gives, for one status, CanEdit, CanRecall, CanDelete, CanSetReleaseOption,
        /// CanSuspend and CanContinue in that order. Only ToAudit allows recall, only Success can
        /// be suspended, and only Suspension can be resumed.
        /// </summary>
        [Theory]
        [InlineData(ProductStatus.Draft, true, false, true, false, false, false)]
        [InlineData(ProductStatus.ToAudit, false, true, false, false, false, false)]
        [InlineData(ProductStatus.Failure, true, false, true, false, false, false)]
        [InlineData(ProductStatus.Success, true, false, false, true, true, false)]
        [InlineData(ProductStatus.Suspension, true, false, false, true, false, true)]
        public void ProductRecordActionsFollowTheStatus(ProductStatus status, bool edit, bool recall, bool delete, bool releaseOption, bool suspend, bool resume)
        {
            var record = new ProductRecordInfo { Status = status };
            Assert.Equal(new[] { edit, recall, delete, releaseOption, suspend, resume },
                new[] { record.CanEdit, record.CanRecall, record.CanDelete, record.CanSetReleaseOption, record.CanSuspend, record.CanContinue });
        }

        [Fact]
        public void GetProductKeywordsSplitsOnBothCommasAndDropsEmptyPieces()
        {
            // Both the ASCII and the full-width comma split the string, and pieces are trimmed.
            // Empty pieces, as from ",，" or the trailing comma, are dropped, and null gives
            // nothing.
            Assert.Equal(new[] { "红茶", "绿茶", "tea" }, BusinessHelper.GetProductKeywords(" 红茶,绿茶，, tea ,，"));
            Assert.Empty(BusinessHelper.GetProductKeywords(null));
        }

        [Fact]
        public void KeywordFileEncodingIsTheBomsElseStrictUtf8ElseGb2312()
        {
            // GB2312 is available on .NET only after the code-pages provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var fileName = Path.GetTempFileName();
            try
            {
                File.WriteAllText(fileName, "红茶,绿茶", new UTF8Encoding(true));
                Assert.Equal("utf-8", Util.GetEncoding(fileName).WebName);
                File.WriteAllText(fileName, "红茶,绿茶", new UTF8Encoding(false));
                Assert.Equal("utf-8", Util.GetEncoding(fileName).WebName);
                File.WriteAllBytes(fileName, Encoding.GetEncoding("GB2312").GetBytes("红茶,绿茶"));
                Assert.Equal("gb2312", Util.GetEncoding(fileName).WebName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
