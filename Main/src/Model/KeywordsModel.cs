/*
 * Defines plain data classes for the keyword side of the client: keyword refresh progress,
 * industry category trees, purchasable keyword services, products and their titles, images and
 * introductions, keyword rank results, and B2B accounts and release lists. Most list results pair
 * a Rows array with Total and sometimes PageIndex or Left. Those counts are set on their own and
 * are never computed from the array. The logic here is limited to the two IsCompleted properties,
 * derived from a remaining-count field, and ProductTitles.Reset, which empties the title cache and
 * marks it unloaded.
 */
namespace MarketingPlatform.Client.Model
{
    using System;
    using System.Collections.Generic;

    public class CodeNamePair
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }

    public class RefreshingStatusQueryRankingModel
    {
        public bool HasRefreshed { get; set; }

        /// <summary>
        /// Derived rather than stored: it is true when Left is 0 or below. For example, Total 40
        /// with Left 0 gives true, and Left 5 gives false. Because Left defaults to 0, a fresh
        /// instance reports completed before any status is filled in.
        /// </summary>
        public bool IsCompleted { get { return this.Left <= 0; } }

        public int Total { get; set; }

        public int Left { get; set; }

        public int KeywordsCountFirstPage { get; set; }
    }

    public class IndustryCategoriesModel
    {
        /// <summary>
        /// Count is a separate value and is not checked against Rows.Length.
        /// </summary>
        public int Count { get; set; }

        public TreeNode[] Rows { get; set; }
    }

    public class IndustrySearchResultModel
    {
        /// <summary>
        /// This is a jagged array. Each inner TreeNode array is a separate group, and inner arrays
        /// may differ in length or be null.
        /// </summary>
        public TreeNode[][] Rows { get; set; }
    }

    public class Introduction
    {
        public int Id { get; set; }

        public string Introduce { get; set; }
        /// <summary>
        /// Holds a list of ids next to the single Id; no rule here relates the two.
        /// </summary>
        public List<int> Ids { get; set; }
    }

    /// <summary>
    /// Unlike RefreshingStatusQueryRankingModel, completion here is a stored flag, not derived from
    /// a count.
    /// </summary>
    public class KeywordsRefreshingStatusModel
    {
        public bool IsCompleted { get; set; }
    }

    public class CurrentKeywordsServiceModel
    {
        /// <summary>
        /// 已使用服务总数
        /// </summary>
        public int UseTotal { get; set; }

        /// <summary>
        /// 行业词服务
        /// </summary>
        public KeywordsService KeyService { get; set; }
    }

    public class KeywordsService
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// 限制类型
        /// </summary>
        public string ServiceLimit { get; set; }

        /// <summary>
        /// 产品最大数量
        /// </summary>
        public int ProductMaxCount { get; set; }

        /// <summary>
        /// 关键词最大数量
        /// </summary>
        public int KeywordCount { get; set; }

        /// <summary>
        /// 推送平台最大数量
        /// </summary>
        public int PushPlatformMaxCount { get; set; }

        /// <summary>
        /// 自动同步代码
        /// </summary>
        public bool AutoWriteCode { get; set; }

        /// <summary>
        /// 自动更新数据
        /// </summary>
        public bool AutoUpdateData { get; set; }

        /// <summary>
        /// 服务按钮状态，1未购买，2更换套餐，3立即续费
        /// </summary>
        public int ButtonState { get; set; }

        /// <summary>
        /// Stored apart from ButtonState, so a button can carry any of the listed states and still
        /// be disabled.
        /// </summary>
        public bool ButtonEnabled { get; set; }
    }

    public class ProductSearchResultModel
    {
        public int Total { get; set; }

        public int PageIndex { get; set; }

        /// <summary>
        /// Left is a plain value here; this result type has no IsCompleted derived from it.
        /// </summary>
        public int Left { get; set; }

        public ProductSearchResultRecord[] Rows { get; set; }
    }

    public class ProductSearchResultRecord
    {
        public int Index { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string AddTime { get; set; }

        /// <summary>
        /// 状态(0审核/不可用, 1正常/可 用, 2禁用)
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Set independently of State, so changing State does not update this text.
        /// </summary>
        public string StateDesc { get; set; }
    }

    public class CheckKeywordsModel
    {
        public int ProId { get; set; }

        /// <summary>
        /// Has no initializer, so Keywords is null until assigned.
        /// </summary>
        public List<string> Keywords { get; set; }
    }

    public class CheckFilterWordsModel
    {
        /// <summary>
        /// 状态，0正常，1修改词已达上限
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 违规词
        /// </summary>
        public List<string> Keywords { get; set; }
    }

    /// <summary>
    /// Titles starts as an empty list, so a new instance can be filled or reset without a null
    /// check. Filling Titles does not set IsLoaded; the caller must update that flag.
    /// </summary>
    public class ProductTitles
    {
        /// <summary>
        /// 产品Id
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 是否已经加载
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public List<TitleRecordModel> Titles { get; set; } = new List<TitleRecordModel>();

        /// <summary>
        /// 重置状态
        /// </summary>
        public void Reset()
        {
            this.IsLoaded = false;
            // Clears the existing list in place, so any code holding the same list reference sees
            // it empty. If Titles was set to null through its public setter, this line throws
            // NullReferenceException.
            this.Titles.Clear();
        }
    }

    /// <summary>
    /// 目前只用返回标题的id和显示
    /// </summary>
    public class TitleRecordModel
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }

    public class TitleListModel
    {
        public TitleRecordModel[] Rows { get; set; }
    }

    /// <summary>
    /// Carries titles as plain strings, unlike ProductTitles, which keeps TitleRecordModel entries
    /// with ids.
    /// </summary>
    public class ProductTitlesModel
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public List<string> Titles { get; set; }
    }

    /// <summary>
    /// AddedCount and SkippedCount are stored values, not derived from Titles.Count.
    /// </summary>
    public class SaveResultTitles
    {
        /// <summary>
        /// 标题
        /// </summary>
        public List<TitleRecordModel> Titles { get; set; }

        /// <summary>
        /// 新增标题数
        /// </summary>
        public int AddedCount { get; set; }

        /// <summary>
        /// 跳过的重复标题数
        /// </summary>
        public int SkippedCount { get; set; }
    }

    public class KeywordsServicesModel
    {
        /// <summary>
        /// 是否购买服务
        /// </summary>
        public int Buy { get; set; }

        public KeywordsService[] Rows { get; set; }
    }

    public class KeywordsCountInfoModel
    {
        public int BeforeTreePageCount { get; set; }

        public int FirstPageCount { get; set; }

        public CountTotal OpenYellowPage { get; set; }

        public CountTotal ProductIssue { get; set; }

        public CountTotal ProductSpread { get; set; }

        public bool HasRefreshed { get; set; }

        /// <summary>
        /// Follows the same rule as RefreshingStatusQueryRankingModel.IsCompleted, but on
        /// ProgressLeft. ProgressTotal 20 with ProgressLeft 0 gives true, and a new instance, whose
        /// ProgressLeft is 0, also reports true.
        /// </summary>
        public bool IsCompleted { get { return this.ProgressLeft <= 0; } }

        public int ProgressTotal { get; set; }

        public int ProgressLeft { get; set; }
    }

    /// <summary>
    /// Count and Total have independent setters; nothing enforces Count staying at or below Total.
    /// </summary>
    public class CountTotal
    {
        public int Count { get; set; }

        public int Total { get; set; }
    }

    public class PurchaseServiceTypeModel
    {
        public int ServiceId { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// Each QiXian entry carries its own Option and Price beside this model's Price; nothing
        /// here relates those prices.
        /// </summary>
        public PurchaseServiceType[] QiXian { get; set; }
    }

    public class PurchaseServiceType
    {
        public int Limit { get; set; }

        public string Option { get; set; }

        public decimal Price { get; set; }
    }

    public class KeywordsSearchResultRecord
    {
        /// <summary>
        /// Index and Id are separate values; Index is not derived from Id or from the record's
        /// place in Rows.
        /// </summary>
        public int Index { get; set; }

        public int Id { get; set; }

        public string Keyword { get; set; }

        public bool IsHot { get; set; }

        public bool IsOfficeWebsite { get; set; }

        public int SearchType { get; set; }

        public string SearchHref { get; set; }

        public string CreateTime { get; set; }

        public int PageNumber { get; set; }
        public string Snapshot { get; set; }
    }

    public class KeywordsRankSearchResultModel
    {
        public int Total { get; set; }

        public KeywordsSearchResultRecord[] Rows { get; set; }
    }

    /// <summary>
    /// IsDraft is a string here but a bool in KeywordsProductIntroductionModel, so the two are not
    /// interchangeable. Removals travel as bracketed id strings, while TitleIds is an int array.
    /// </summary>
    public class KeyWordModel
    {
        public string IsDraft { get; set; }

        /// <summary>
        /// Nullable, so a model with no Id can be told apart from one whose Id is 0.
        /// </summary>
        public int? Id { get; set; }

        public string Name { get; set; }

        public bool CustomerExt { get; set; }

        public string Brand { get; set; }

        /// <summary>
        /// Keywords is one string, while Keyword below holds Pub_KeyWord entries with ids; both can
        /// be set at the same time.
        /// </summary>
        public string Keywords { get; set; }

        public Pub_KeyWord[] Keyword { get; set; }

        public List<Pro_ImageList> Imgs { get; set; }

        public List<Pro_Introduce> Introduce { get; set; }

        public Audit Audit { get; set; }

        /// <summary>
        /// Both this flag and IsIssuePicture default to true, so a new model opts in unless a
        /// caller sets them to false.
        /// </summary>
        public bool IsCombinIntro { get; set; }= true;
        //产品发布时是否发布描述图片
        public bool IsIssuePicture { get; set; } = true;

        /// <summary>
        /// 需要删除的关键词Ids(形如"[1,2,3]")
        /// </summary>
        public string RemoveKeyWordIds { get; set; }

        /// <summary>
        /// 需要删除的图片Ids(形如"[1,2,3]")
        /// </summary>
        public string RemoveImagesIds { get; set; }

        /// <summary>
        /// 需要删除的介绍Ids(形如"[1,2,3]")
        /// </summary>
        public string RemoveIntroduceIds { get; set; }

        /// <summary>
        /// 产品选用的标题ID
        /// </summary>
        public int[] TitleIds { get; set; }

        /// <summary>
        /// 增加参数判断，portalRequest接口只发布产品描述生成
        /// </summary>
        public bool OnlyIntroductionIds { get; set; }
    }

    public class Pub_KeyWord
    {
        public int Id { get; set; }

        public string Key { get; set; }
    }

    public class Pro_ImageList
    {
        public int Id { get; set; }

        public string Image { get; set; }

        public string Thumbnail { get; set; }
    }

    public class Pro_Introduce
    {
        public int Id { get; set; }

        public int Type { get; set; }

        public string TypeDesc { get; set; }

        public string Introduce { get; set; }
    }

    public class KeywordsProductImageModel
    {
        public int Id { get; set; }

        public int ProductId { get; set; }

        public string Image { get; set; }

        public string Thumbnail { get; set; }
    }

    /// <summary>
    /// Besides Id, the model carries IntroductionIds as an int array plus draft and similarity
    /// flags, which default to false.
    /// </summary>
    public class KeywordsProductIntroductionModel
    {
        public int Id { get; set; }

        public int ProductId { get; set; }

        public string Introduce { get; set; }

        /// <summary>
        ///历史描述的id集合
        /// </summary>
        public int[] IntroductionIds { get; set; }

        /// <summary>
        /// 是否草稿
        /// </summary>
        public bool IsDraft { get; set; }

        /// <summary>
        /// 忽略相似度验证
        /// </summary>
        public bool IgnoreSimilarity { get; set; }
    }

    public class KeywordsProductKeywordsModel
    {
        public int ProductId { get; set; }

        public string Keywords { get; set; }
    }

    /// <summary>
    /// 一次性更新多个字段用
    /// </summary>
    public class BusinessInfoModel
    {
        /// <summary>
        /// Keywords is a single string and WebsiteIds is an int array; both are null until set.
        /// </summary>
        public string Name { get; set; }
        public decimal Price { get; set; }
        public string ProUnit { get; set; }
        public string Keywords { get; set; }
        public string Image { get; set; }
        public string MainDetails { get; set; }
        public int[] WebsiteIds { get; set; }
    }

    public class B2BAccountModel
    {
        public string Name { get; set; }

        public string Website { get; set; }

        public string StoreAddress { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }

    public class B2BAccountRecordModel
    {
        public int Index { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Website { get; set; }

        public string StoreAddress { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsOpened { get; set; }

        /// <summary>
        /// IsOpenedDesc is set separately from IsOpened and is not derived from it.
        /// </summary>
        public string IsOpenedDesc { get; set; }

        public DateTime? CreateTime { get; set; }
    }

    public class B2BAccountListModel
    {
        public int Total { get; set; }

        public B2BAccountRecordModel[] Rows { get; set; }
    }

    public class BusinessInfoReleaseListModel
    {
        public int PageIndex { get; set; }

        public int Total { get; set; }

        public BusinessInfoReleaseRecordModel[] Rows { get; set; }

        /// <summary>
        /// ReleaseCount is a separate value from both Total and Rows.Length.
        /// </summary>
        public int ReleaseCount { get; set; }
    }
}
