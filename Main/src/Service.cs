/*
 * Wraps the client's calls to the remote web API in one static class, so screens get typed
 * `BaseModel<T>` results without touching HTTP directly. Each endpoint method builds a relative
 * URL and either form pairs, a JSON body or query-string values, then makes a single call to one
 * of three transport helpers: `GetServiceResult`, `PostServiceResult` or `PostJson`. Those helpers
 * go through `HttpClientHelper`. When no result comes back, they return a local result with code
 * `int.MinValue` and a network message. Otherwise they inspect the returned code and, on the UI
 * dispatcher thread, trigger an application restart for a new version or a single logout for an
 * unknown user. Apart from that, the only shared state is the cached user id, which `SetUserId`
 * parses from the last token.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MarketingPlatform.Client
{
    /// <summary>
    /// Has no instance members: every member is static, so callers use `Service.X(...)` and share
    /// the cached user id and the logout guard in `Launcher`.
    /// </summary>
    class Service
    {
        /// <summary>
        /// Backing store for the user id. It stays 0 until `SetUserId` successfully parses a token,
        /// and it keeps its last parsed value when a later parse fails.
        /// </summary>
        static int _UserId;
        /// <summary>
        /// Read-only to callers; the value changes only through `SetUserId`, so reading it before
        /// that call returns 0.
        /// </summary>
        public static int UserId
        {
            get
            {
                return _UserId;
            }
        }
        /// <summary>
        /// Must run after a request has produced `HttpClientHelper.LastToken`. It leaves the
        /// current id untouched when the token is missing, empty, has no tab, or has a non-numeric
        /// prefix.
        /// </summary>
        public static void SetUserId()
        {
            // Converts the raw last token through `Util.GetToken`; only the resulting string is
            // examined below.
            var sign = Util.GetToken(HttpClientHelper.LastToken);
            // A null or empty result means there is nothing to parse, so the previous id is kept
            // rather than reset to 0.
            if (String.IsNullOrEmpty(sign))
                return;
            // The id is taken as the text before the first tab. For example, `"42\tabc"` gives
            // index 2 and the prefix `"42"`.
            int idx = sign.IndexOf('\t');
            if(idx != -1)
            {
                int value;
                // `TryParse` rejects prefixes such as `"x1"` or values beyond `int` range without
                // throwing. In those cases `_UserId` simply keeps its old value.
                if (int.TryParse(sign.Substring(0, idx), out value)) _UserId = value;
            }
        }

        #region 公共
        /// <summary>
        /// 获取关键词刷新状态（企业资料修改后无需关注此）
        /// </summary>
        /// <param name="type">刷新模块类型【关键词管理=1,企业资料=2,网站管理=3】</param>
        /// <param name="userName">当前刷新用户名</param>
        internal static BaseModel<KeywordsRefreshingStatusModel> GetKeywordsRefreshingStatus(KeywordsRefreshingType type, string userName, int agentId = 0)
        {
            // The enum is cast to `int` before formatting, so the wire value is the number (for
            // example `"2"`), not the member name that formatting the enum directly would produce.
            return GetServiceResult<KeywordsRefreshingStatusModel>("api/common/getkeywordsrefreshingstatus", new[] { new KeyValuePair<string, string>("Type", string.Format("{0}", (int)type)),
                new KeyValuePair<string, string>("UserName", userName) });
        }

        /// <summary>
        /// 客户中心：刷新企业资料
        /// </summary>
        internal static BaseModel<object> RefreshRankingMembers()
        {
            // Takes no parameters; it is a plain GET whose payload type is `object`, so callers
            // normally look only at `Code` and `Msg`.
            return GetServiceResult<object>("api/oem/refreshranking");
        }
        #endregion 公共

        #region 客户信息管理
        /// <summary>
        /// 编辑用户基础资料
        /// </summary>
        internal static BaseModel<object> EditUserInfo(UserModel userModel, bool isDraft)
        {
            // Both `UserInfo` and `CompanyInfo` are read without null checks, so a model missing
            // either one throws `NullReferenceException` here before any request is made.
            var user = userModel.UserInfo;
            var company = userModel.CompanyInfo;
            // Formatting a bool with `{0}` yields `"True"` or `"False"` with a capital letter.
            // Some property names differ from the form keys, for example `Name` is sent as
            // `contacts` and `Industry` as `industryid`.
            return PostServiceResult<object>("api/user/center/edituser", new[] { new KeyValuePair<string, string>("isdraft", string.Format("{0}", isDraft)),
                //user
                new KeyValuePair<string, string>("contacts", user.Name), new KeyValuePair<string, string>("sex", user.Sex), new KeyValuePair<string, string>("tel", user.Tel),
                new KeyValuePair<string, string>("mobile", user.Mobile), new KeyValuePair<string, string>("mobilebackup", user.MobileBackup), new KeyValuePair<string, string>("qq", user.QQ),
                //company
                new KeyValuePair<string, string>("company", company.Name), new KeyValuePair<string, string>("industryid", company.Industry),
                new KeyValuePair<string, string>("website", company.Website), new KeyValuePair<string, string>("address", company.Address),
                new KeyValuePair<string, string>("companylogo", company.CompanyLogo), new KeyValuePair<string, string>("qrcode", company.QRCode),
                new KeyValuePair<string, string>("companylicense", company.CompanyLicense), new KeyValuePair<string, string>("introduce", company.Introduce) });
        }

        /// <summary>
        /// 审核客户基础资料
        /// </summary>
        internal static BaseModel<object> CheckUserInfo()
        {
            // Sends a GET with no parameters; the outcome is carried only in the returned code and
            // message.
            return GetServiceResult<object>("api/user/center/checkuser");
        }
        #endregion 客户信息管理

        #region 行业类目
        /// <summary>
        /// 获取子孙级行业
        /// </summary>
        /// <param name="parentId">父级行业ID</param>
        internal static BaseModel<IndustryCategoriesModel> GetIndustryCategoriesByParent(string parentId)
        {
            // `parentId` is passed as a string and sent unchanged under the key `industryid`.
            return GetServiceResult<IndustryCategoriesModel>("api/common/getindustrychildrenbyid", new[] { new KeyValuePair<string, string>("industryid", parentId) });
        }
        /// <summary>
        /// 根据关键词搜索结果
        /// </summary>
        /// <param name="keyword">关键词</param>
        internal static BaseModel<IndustrySearchResultModel> GetIndustryCategoriesByKeyword(string keyword)
        {
            // The search text is sent as-is under `keywords`; any encoding is left to
            // `HttpClientHelper`.
            return GetServiceResult<IndustrySearchResultModel>("api/common/getindustrybykeywords", new[] { new KeyValuePair<string, string>("keywords", keyword) });
        }
        #endregion 行业类目

        #region 关键词管理/产品管理
        /// <summary>
        /// 编辑产品
        /// </summary>
        internal static BaseModel<object> EditProduct(KeyWordModel model)
        {
            // The model is serialized here, so the string overload of `PostJson` is chosen and the
            // text is posted as the body without being serialized again.
            return PostJson<object>("api/keyword/addproduct", JsonConvert.SerializeObject(model));
        }

        /// <summary>
        /// 编辑关键词产品图库
        /// </summary>
        internal static BaseModel<object> EditProductImageKeywords(KeywordsProductImageModel model)
        {
            // Only `Id`, `ProductId` and `Image` are taken from the model; the numeric fields go
            // through `string.Format` so that zero values are still sent as `"0"`.
            return PostServiceResult<object>("api/keyword/editimage", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("ProductId", string.Format("{0}", model.ProductId)),
                new KeyValuePair<string, string>("Image", model.Image) });
        }

        /// <summary>
        /// 关键词产品-自动生成简介
        /// </summary>
        internal static BaseModel<Introduction> EditProductIntroductionKeywords(KeywordsProductIntroductionModel model)
        {
            // Passing the model object selects the `object` overload of `PostJson`, which
            // serializes it with `JsonConvert` before posting.
            return PostJson<Introduction>("api/keyword/addoreditintroduce", model);
        }

        /// <summary>
        /// 关键词产品-自动生成关键词
        /// </summary>
        internal static BaseModel<object> EditKeywordsKeywords(KeywordsProductKeywordsModel model)
        {
            // Only `ProductId` and the `Keywords` string are sent. `Keywords` goes as one value,
            // so any separator inside it is whatever the caller already put there.
            return PostServiceResult<object>("api/keyword/editkeywords", new[] { new KeyValuePair<string, string>("ProductId", string.Format("{0}", model.ProductId)),
                new KeyValuePair<string, string>("Keywords", model.Keywords) });
        }

        /// <summary>
        /// 复制钻石产品
        /// </summary>
        /// <param name="proIds">复制的产品ID</param>
        internal static BaseModel<object> CopyDiamondProductKeywords(List<int> proIds)
        {
            // The list is serialized to a bare JSON array, for example ids 3 and 7 become `[3,7]`.
            // An empty list posts `[]`.
            return PostJson<object>("api/keywords/copydiamondproduct", JsonConvert.SerializeObject(proIds));
        }

        /// <summary>
        /// 关键词产品复制
        /// </summary>
        /// <param name="proId">产品ID</param>
        /// <param name="count">数量</param>
        internal static BaseModel<object> CopyKeywordsProduct(int proId, int count)
        {
            // The anonymous object serializes with its member names as written, so `proId` 5 and
            // `count` 2 post `{"proId":5,"count":2}`.
            return PostJson<object>("api/keywords/copykeywordsproduct", JsonConvert.SerializeObject(new { proId, count }));
        }

        /// <summary>
        /// 获取关键词产品列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页数量</param>
        internal static BaseModel<ProductSearchResultModel> GetProductList(int pageIndex, int pageSize = 10)
        {
            // `pageSize` defaults to 10; both values are formatted as plain integers.
            return GetServiceResult<ProductSearchResultModel>("api/keyword/getproductlist", new[] { new KeyValuePair<string, string>("pagesize", string.Format("{0}", pageSize)),
                new KeyValuePair<string, string>("pageindex", string.Format("{0}", pageIndex)) });
        }

        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<KeyWordModel> GetProductInfo(int productId)
        {
            // The product id is sent under the lowercase key `id` in the GET parameters.
            return GetServiceResult<KeyWordModel>("api/keyword/getproductbyid", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", productId)) });
        }

        /// <summary>
        /// 关键词产品简介详情
        /// </summary>
        /// <param name="id">简介ID</param>
        internal static BaseModel<Introduction> GetIntroductionDetail(int id)
        {
            // Returns the same `Introduction` type that `EditProductIntroductionKeywords` returns,
            // so a detail read and a save can share one view model.
            return GetServiceResult<Introduction>("api/keyword/getintroductiondetail", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", id)) });
        }

        /// <summary>
        /// 关键词产品筛选多级标题
        /// </summary>
        /// <param name="id">产品ID</param>
        internal static BaseModel<TitleListModel> GetTitlesKeywords(int id)
        {
            // The id here is the product id, and the result is the product's title list.
            return GetServiceResult<TitleListModel>("api/keyword/gettitles", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", id)) });
        }

        /// <summary>
        /// 关键词产品多级标题筛选编辑
        /// </summary>
        internal static BaseModel<SaveResultTitles> EditTitleKeywords(ProductTitlesModel model)
        {
            // The model is serialized by the `object` overload of `PostJson`; the typed result
            // carries the save outcome.
            return PostJson<SaveResultTitles>("api/keyword/edittitle", model);
        }
        #endregion 关键词管理/产品管理

        #region 关键词管理/购买服务
        /// <summary>
        /// 获取关键词购买服务类型
        /// </summary>
        internal static BaseModel<KeywordsServicesModel> GetKeywordsServices()
        {
            // A parameterless GET whose data lands in `KeywordsServicesModel`.
            return GetServiceResult<KeywordsServicesModel>("api/keyword/getkeywordservice");
        }

        /// <summary>
        /// 获取关键词购买服务的状态记录显示
        /// </summary>
        internal static BaseModel<CurrentKeywordsServiceModel> GetCurrentKeywordsService()
        {
            // The route differs from the method name, but only the shown URL decides what is
            // fetched.
            return GetServiceResult<CurrentKeywordsServiceModel>("api/keyword/getproductcount");
        }
        #endregion 关键词管理/购买服务

        #region 关键词管理/关键词排名/购买服务
        /// <summary>
        /// 获取关键词排名
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="searchEngine">搜索引擎（百度=”baidu“,搜狗=”sogou“,360=”haosou“）</param>
        internal static BaseModel<KeywordsRankSearchResultModel> GetKeywordsRank(int pageIndex, string searchEngine, string pageSize = "10")
        {
            // The page size arrives as a string with default `"10"` and is sent unchanged; only
            // `pageIndex` is formatted from an `int`.
            return GetServiceResult<KeywordsRankSearchResultModel>("api/keyword/getkeywordrankhistory", new[] { new KeyValuePair<string, string>("searchtype", searchEngine),
                new KeyValuePair<string, string>("pagesize", pageSize), new KeyValuePair<string, string>("pageindex", string.Format("{0}", pageIndex)) });
        }

        /// <summary>
        /// 获取关键词数量情况统计
        /// </summary>
        internal static BaseModel<KeywordsCountInfoModel> GetKeywordsCountInfo()
        {
            // A parameterless GET for rank statistics, paired with the paged list from
            // `GetKeywordsRank`.
            return GetServiceResult<KeywordsCountInfoModel>("api/keyword/getkeywordrankhistoryinfo");
        }

        /// <summary>
        /// 获取关键词排名购买服务类型
        /// </summary>
        internal static BaseModel<PurchaseServiceTypeModel> GetKeywordsPurchaseServiceTypes(int serviceId, int type)
        {
            // Both ids are formatted as integers under the lowercase keys `serviceid` and `type`.
            return GetServiceResult<PurchaseServiceTypeModel>("api/keyword/getbuyinfo", new[] { new KeyValuePair<string, string>("serviceid", string.Format("{0}", serviceId)),
                new KeyValuePair<string, string>("type", string.Format("{0}", type)) });
        }

        /// <summary>
        /// 购买关键词排名服务
        /// </summary>
        internal static BaseModel<PurchaseServiceTypeModel> BuyKeywordsPurchaseService(int serviceId, int limit, int type)
        {
            // Posts form fields with capitalised keys, unlike the lowercase keys used by
            // `GetKeywordsPurchaseServiceTypes`. The same result type is returned for the
            // purchase.
            return PostServiceResult<PurchaseServiceTypeModel>("api/keyword/buyservice", new[] { new KeyValuePair<string, string>("ServiceId", string.Format("{0}", serviceId)),
                new KeyValuePair<string, string>("Limit", string.Format("{0}", limit)), new KeyValuePair<string, string>("Type", string.Format("{0}", type)) });
        }
        #endregion 关键词排名/购买服务

        #region 关键词管理/详情页【发布选项】
        /// <summary>
        /// 获取产品发布选项
        /// </summary>
        /// <param name="id">产品ID</param>
        internal static BaseModel<ReleaseOptionModel> GetProductReleaseOption(int id)
        {
            // The id is placed in the query string of the URL itself, so no form pairs are passed
            // to the GET helper.
            return GetServiceResult<ReleaseOptionModel>(string.Format("api/keywords/getproductattrbyid?Id={0}", id));
        }

        /// <summary>
        /// 编辑产品发布选项
        /// </summary>
        internal static BaseModel<object> EditProductReleaseOption(ReleaseOptionModel model)
        {
            // Each option is formatted with `{0}`, so bools arrive as `"True"` or `"False"`. The
            // key here is `CustomerExt`, whereas the site variant sends `IsCustomerExt`.
            return PostServiceResult<object>("api/keywords/editproductattr", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("CustomerExt", string.Format("{0}", model.CustomerExt)),
                new KeyValuePair<string, string>("IsCombinIntro", string.Format("{0}", model.IsCombinIntro)),
                new KeyValuePair<string, string>("IsIssuePicture", string.Format("{0}", model.IsIssuePicture)) });
        }
        #endregion 关键词管理/详情页【发布选项】

        #region 关键词管理/详情页【产品操作】
        /// <summary>
        /// 撤回
        /// </summary>
        internal static BaseModel<object> RecallKeywordsProduct(int productId)
        {
            // A POST whose only argument is `productId` in the query string; no form pairs are
            // supplied.
            return PostServiceResult<object>(string.Format("api/keyword/revocationproaudit?productId={0}", productId));
        }

        /// <summary>
        /// 删除（产品）
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> DeleteProduct(int productId)
        {
            // Like the other product actions, this identifies the product only through `?id=` in
            // the URL.
            return PostServiceResult<object>(string.Format("api/keywords/deleteproduct?id={0}", productId));
        }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> SuspendProduct(int productId)
        {
            // Shares the `api/keywords` prefix and `?id=` query shape with the delete and continue
            // actions.
            return PostServiceResult<object>(string.Format("api/keywords/suspendproduct?id={0}", productId));
        }

        /// <summary>
        /// 继续
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> ContinueProduct(int productId)
        {
            // This is the counterpart of `SuspendProduct`. It uses the same URL shape and returns
            // only a code and message.
            return PostServiceResult<object>(string.Format("api/keywords/continueproduct?id={0}", productId));
        }
        #endregion 关键词管理/详情页【产品操作】

        #region 关键词返回结果
        /// <summary>
        /// 检查关键词
        /// </summary>
        internal static BaseModel<List<string>> CheckKeywordsKeywords(CheckKeywordsModel model)
        {
            // `List<string>` satisfies the `class, new()` constraint of `PostJson`, so a typed
            // list of strings can be returned from a POST.
            return PostJson<List<string>>("api/keywords/checkkeywords", model);
        }

        /// <summary>
        /// 刷新关键词排名（时效较长，需要60秒才能刷新排名）
        /// </summary>
        internal static BaseModel<object> RefreshRankingKeywords()
        {
            // A parameterless GET. The summary notes the ranking takes a while to refresh, so an
            // immediate rank query may still show older data.
            return GetServiceResult<object>("api/keywords/refreshranking");
        }
        #endregion 关键词返回结果

        #region B2B账号管理
        /// <summary>
        /// 新增B2B账号
        /// </summary>
        /// <param name="model">B2B账号信息</param>
        internal static BaseModel<object> AddB2bAccount(B2BAccountModel model)
        {
            // The account model is serialized here and posted as raw JSON through the string
            // overload.
            return PostJson<object>("api/keywords/addb2baccount", JsonConvert.SerializeObject(model));
        }

        /// <summary>
        /// 获取B2B账号列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页数量</param>
        internal static BaseModel<B2BAccountListModel> GetB2bAccountList(int pageIndex, int pageSize = 10)
        {
            // Uses capitalised `PageIndex` and `PageSize` keys, unlike the lowercase keys of the
            // keyword product list.
            return GetServiceResult<B2BAccountListModel>("api/keywords/getaccountlist", new[] { new KeyValuePair<string, string>("PageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("PageSize", string.Format("{0}", pageSize)) });
        }

        /// <summary>
        /// 获取B2B账号自动登录链接
        /// </summary>
        /// <param name="website">B2B账号地址域名</param>
        internal static BaseModel<string> GetB2bAccountAutoLoginUrl(string website)
        {
            // Returns `BaseModel<string>`, which only the GET helper allows, because `string` has
            // no parameterless constructor and fails the POST helpers' constraint.
            return GetServiceResult<string>("api/keywords/getb2baccountautologinurl", new[] { new KeyValuePair<string, string>("website", website) });
        }
        #endregion B2B账号管理

        #region 平台管理
        /// <summary>
        /// 获取投放平台的B2B账号列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页数量</param>
        internal static BaseModel<B2BAccountListModel> GetB2bAccountPlatformList(int pageIndex, int pageSize = 10)
        {
            // Same parameters and result type as `GetB2bAccountList`; only the route differs.
            return GetServiceResult<B2BAccountListModel>("api/keywords/getaccountplatformlist", new[] { new KeyValuePair<string, string>("PageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("PageSize", string.Format("{0}", pageSize)) });
        }

        /// <summary>
        /// 获取全部平台的B2B账号列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页数量</param>
        internal static BaseModel<B2BAccountListModel> GetAllB2bAccountPlatformList(string openFilter, int pageIndex, int pageSize = 10)
        {
            // `openFilter` is passed through as a string and may be null; how a null value is sent
            // is left to `HttpClientHelper`.
            return GetServiceResult<B2BAccountListModel>("api/keywords/getallaccountplatformlist", new[] { new KeyValuePair<string, string>("OpenFilter", openFilter),
                new KeyValuePair<string, string>("PageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("PageSize", string.Format("{0}", pageSize)) });
        }
        #endregion 平台管理

        #region 手工发布
        /// <summary>
        /// 获取手工发布平台列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页数量</param>
        internal static BaseModel<B2BAccountListModel> GetManualReleasePlatformList(int pageIndex, int pageSize = 10)
        {
            // Reuses `B2BAccountListModel` for the manual-release platform list, with the same
            // paging keys as the account lists.
            return GetServiceResult<B2BAccountListModel>("api/keywords/getmanualreleaseplatformlist", new[] { new KeyValuePair<string, string>("PageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("PageSize", string.Format("{0}", pageSize)) });
        }
        #endregion 手工发布

        #region 批量发布企业信息
        /// <summary>
        /// 手工发布企业信息
        /// </summary>
        /// <param name="model">手工发布企业信息</param>
        internal static BaseModel<object> ManualReleaseBusinessInfo(BusinessInfoModel model)
        {
            // Serializes the model itself and posts the JSON text, the same path as `EditProduct`.
            return PostJson<object>("api/keyword/manualreleasebusinessinfo", JsonConvert.SerializeObject(model));
        }
        #endregion 批量发布企业信息

        #region 关键词管理/批量发布企业信息
        /// <summary>
        /// 批量发布企业信息
        /// </summary>
        internal static BaseModel<BusinessInfoReleaseListModel> GetBusinessInfoReleaseList(int pageIndex, DateTime? startDate, DateTime? endDate, string title)
        {
            // A null start or end date becomes an empty string through `?? ""`, so both keys are
            // always sent. A set date is written as a four-digit year, two-digit month and
            // two-digit day joined by hyphens.
            return GetServiceResult<BusinessInfoReleaseListModel>("api/keywords/getissuelist", new[] {
                new KeyValuePair<string, string>("pageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("pageSize", "10"),
                new KeyValuePair<string, string>("keyword", title),
                new KeyValuePair<string, string>("begintime", startDate?.ToString("yyyy-MM-dd") ?? ""),
                new KeyValuePair<string, string>("endtime", endDate?.ToString("yyyy-MM-dd") ?? "") });
        }
        /// <summary>
        /// 批量发布企业信息
        /// </summary>
        internal static BaseModel<BusinessInfoReleaseListModel> GetBusinessInfoReleaseListGroupByProduct(int pageIndex, DateTime? startDate, DateTime? endDate, string title)
        {
            // Identical parameters to `GetBusinessInfoReleaseList` with a page size fixed at 10;
            // only the route differs.
            return GetServiceResult<BusinessInfoReleaseListModel>("api/keywords/getissuelistgroupbyproduct", new[] {
                new KeyValuePair<string, string>("pageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("pageSize", "10"),
                new KeyValuePair<string, string>("keyword", title),
                new KeyValuePair<string, string>("begintime", startDate?.ToString("yyyy-MM-dd") ?? ""),
                new KeyValuePair<string, string>("endtime", endDate?.ToString("yyyy-MM-dd") ?? "") });
        }

        /// <summary>
        /// 批量发布企业信息
        /// </summary>
        internal static BaseModel<BusinessInfoReleaseListModel> GetBusinessInfoReleaseListByProductId(
            int productId,
            int pageIndex, DateTime? startDate, DateTime? endDate, string title)
        {
            // Adds `productId` as the first pair. Otherwise it uses the same date handling, where
            // null becomes an empty value, and the same fixed page size of 10.
            return GetServiceResult<BusinessInfoReleaseListModel>("api/keywords/getissuelistbyproductid", new[] {
                new KeyValuePair<string, string>("productId", string.Format("{0}", productId)),
                new KeyValuePair<string, string>("pageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("pageSize", "10"),
                new KeyValuePair<string, string>("keyword", title),
                new KeyValuePair<string, string>("begintime", startDate?.ToString("yyyy-MM-dd") ?? ""),
                new KeyValuePair<string, string>("endtime", endDate?.ToString("yyyy-MM-dd") ?? "") });
        }
        #endregion 关键词管理/批量发布企业信息

        #region 网站管理/产品管理/列表公共
        /// <summary>
        /// 获取网站栏目列表
        /// </summary>
        /// <param name="parentId">父栏目ID</param>
        internal static BaseModel<WebsiteColumnRecordModel[]> GetWebsiteColumnsByParentId(int parentId, bool includeDisabled = true)
        {
            // The flag is written explicitly as lowercase `"true"` or `"false"`; formatting the
            // bool directly would give `"True"` or `"False"`. For example, parent 5 with the
            // default gives `parentId=5&hasDisabled=true`.
            return GetServiceResult<WebsiteColumnRecordModel[]>(string.Format("api/common/GetNodesByParentId?parentId={0}&hasDisabled={1}", parentId,
                includeDisabled ? "true" : "false"));
        }
        #endregion 网站管理/产品管理/列表公共

        #region 网站管理/产品管理【列表项操作】
        /// <summary>
        /// 切换我的推荐
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteProductRecommended(int id)
        {
            // The id is a path segment, so the POST carries no form data.
            return PostServiceResult<object>(string.Format("api/product/recorena/{0}", id));
        }
        #endregion 网站管理【树形栏目列表项操作】

        #region 网站管理/产品管理

        /// <summary>
        /// 获取当前用户服务的产品库
        /// </summary>
        internal static BaseModel<CurrentServiceSiteModel> GetCurrentServiceSite()
        {
            // A parameterless GET for the current user's product library.
            return GetServiceResult<CurrentServiceSiteModel>("api/site/getcurrentservice");
        }

        /// <summary>
        /// 网站管理/产品管理——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<ProductSearchResultModel> GetProductListSite(int pageIndex)
        {
            // The page size is fixed at `"10"` here, so callers cannot change it.
            return GetServiceResult<ProductSearchResultModel>("api/site/getprolist", new[] { new KeyValuePair<string, string>("pagesize", "10"),
                new KeyValuePair<string, string>("pageindex", string.Format("{0}", pageIndex)) });
        }
        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<ProductSiteModel> GetProductInfoSite(int productId)
        {
            // Always sends `OnlyIntroductionIds` as the formatted bool `"True"` along with the id.
            return GetServiceResult<ProductSiteModel>("api/site/getprodetail", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", productId)),
                new KeyValuePair<string, string>("OnlyIntroductionIds", string.Format("{0}", true)) });
        }
        /// <summary>
        /// 编辑网站管理/产品管理
        /// </summary>
        internal static BaseModel<object> EditProductSite(ProductSiteModel model)
        {
            // Passes the model object, so the `object` overload of `PostJson` serializes it.
            return PostJson<object>("api/site/editproduct", model);
        }
        /// <summary>
        /// 网站管理/产品管理——复制产品
        /// </summary>
        /// <param name="proId">产品Id</param>
        /// <param name="count">复制数量</param>
        internal static BaseModel<object> CopyProductSite(int proId, int count)
        {
            // The anonymous object is serialized by the `object` overload, producing, for example,
            // `{"proId":8,"count":3}`.
            return PostJson<object>("api/site/copyproduct", new { proId, count });
        }
        /// <summary>
        /// 网站管理/产品管理——撤回【列表项操作】
        /// </summary>
        internal static BaseModel<object> RecallProductSite(int productId)
        {
            // The site-side recall puts the product id in `?id=`; the keyword-side recall uses
            // `?productId=` instead.
            return PostServiceResult<object>(string.Format("api/site/recall?id={0}", productId));
        }
        /// <summary>
        /// 网站管理/产品管理——删除【列表项操作】
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> DeleteProductSite(int productId)
        {
            // Same shape as the other site product actions: a POST with the id in the query string
            // and no body pairs.
            return PostServiceResult<object>(string.Format("api/site/deleteproduct?id={0}", productId));
        }
        /// <summary>
        /// 网站管理/产品管理——暂停【列表项操作】
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> SuspendProductSite(int productId)
        {
            // Pairs with `ContinueProductSite`; both return only a status in `Code` and `Msg`.
            return PostServiceResult<object>(string.Format("api/site/suspendproduct?id={0}", productId));
        }
        /// <summary>
        /// 网站管理/产品管理——继续【列表项操作】
        /// </summary>
        /// <param name="productId">产品ID</param>
        internal static BaseModel<object> ContinueProductSite(int productId)
        {
            // Uses the `api/site` prefix rather than the keyword product route.
            return PostServiceResult<object>(string.Format("api/site/continueproduct?id={0}", productId));
        }
        #endregion 网站管理/产品管理

        #region 网站管理/产品管理/详情页【发布选项】
        /// <summary>
        /// 获取产品发布选项
        /// </summary>
        /// <param name="id">产品ID</param>
        internal static BaseModel<ReleaseOptionModel> GetProductReleaseOptionSite(int id)
        {
            // The id goes into the URL's query string; the result type is shared with the
            // keyword-side release options.
            return GetServiceResult<ReleaseOptionModel>(string.Format("api/site/getproattribute?Id={0}", id));
        }

        /// <summary>
        /// 编辑产品发布选项
        /// </summary>
        internal static BaseModel<object> EditProductReleaseOptionSite(ReleaseOptionModel model)
        {
            // Sends `model.CustomerExt` under the key `IsCustomerExt`, unlike the keyword
            // version's `CustomerExt`. The bools are formatted as `"True"` or `"False"`.
            return PostServiceResult<object>("api/site/editproattribute", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("IsCustomerExt", string.Format("{0}", model.CustomerExt)),
                new KeyValuePair<string, string>("IsCombinIntro", string.Format("{0}", model.IsCombinIntro)),
                new KeyValuePair<string, string>("IsIssuePicture", string.Format("{0}", model.IsIssuePicture)) });
        }
        #endregion 网站管理/产品管理/详情页【发布选项】

        #region 网站管理/产品管理/详情页【产品简介】
        /// <summary>
        /// 网站管理/产品管理——编辑简介内容
        /// </summary>
        internal static BaseModel<Introduction> EditProductIntroductionSite(ProductIntroductionSiteModel model)
        {
            // Serialized through the `object` overload; the saved introduction comes back as
            // `Introduction`.
            return PostJson<Introduction>("api/site/editintro", model);
        }

        /// <summary>
        /// 网站管理/产品管理——产品简介详情
        /// </summary>
        /// <param name="id">简介ID</param>
        internal static BaseModel<Introduction> GetIntroductionDetailSite(int id)
        {
            // Returns the same `Introduction` type as the edit call, so its output can refill the
            // editor.
            return GetServiceResult<Introduction>("api/site/getintrodetail", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", id)) });
        }
        #endregion 网站管理/产品管理/详情页【产品简介】

        #region 网站管理/产品管理/详情页【产品段落】
        /// <summary>
        /// 网站管理/产品管理——修改简介
        /// </summary>
        internal static BaseModel<Introduction> EditProductIntroParagraphSite(ProductIntroductionSiteModel model)
        {
            // Posts the same model type as `EditProductIntroductionSite`, but to the paragraph
            // route.
            return PostJson<Introduction>("api/site/editintroparagraph", model);
        }

        /// <summary>
        /// 网站管理/产品管理——简介段落详情
        /// </summary>
        /// <param name="id">简介ID</param>
        internal static BaseModel<Introduction> GetIntroParagraphDetailSite(int id)
        {
            // The id is sent as a GET pair, not as a path segment.
            return GetServiceResult<Introduction>("api/site/getintroparagraphdetail", new[] { new KeyValuePair<string, string>("id", string.Format("{0}", id)) });
        }
        #endregion 网站管理/产品管理/详情页【产品段落】

        #region 网站管理/产品管理/详情页【产品关键词】
        /// <summary>
        /// 网站管理/产品管理——关键词修改
        /// </summary>
        internal static BaseModel<object> EditKeywordsSite(ProductKeywordsSiteModel model)
        {
            // The keywords model is serialized through the `object` overload and only a status is
            // returned.
            return PostJson<object>("api/site/editkeywords", model);
        }
        #endregion 网站管理/产品管理/详情页【产品关键词】

        #region 网站管理/产品管理/产品分类
        /// <summary>
        /// 网站管理/产品管理——产品分类列表
        /// </summary>
        internal static BaseModel<WebsiteProductCategoryListModel> GetWebsiteProductCategoryList(int pageIndex)
        {
            // The page size is fixed at 10 inside the URL; only `pageIndex` varies.
            return GetServiceResult<WebsiteProductCategoryListModel>(string.Format("api/product/gettypelist?pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/产品管理——产品分类添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteProductCategory(WebsiteProductCategoryModel model)
        {
            // `Id` and `State` are formatted, so zero values still appear as `"0"`. `Name` is sent
            // as-is and may be null.
            return PostServiceResult<object>("api/product/addoreditproducttype", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Name", model.Name), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)) });
        }
        /// <summary>
        /// 网站管理/产品管理——产品分类切换启用状态
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteProductCategoryEnabled(int id)
        {
            // Toggles the category by id in the path; the new state is not returned in a typed
            // field.
            return PostServiceResult<object>(string.Format("api/product/disorenaproducttype/{0}", id));
        }
        #endregion 网站管理/产品管理/产品分类

        #region 网站管理/企业信息
        /// <summary>
        /// 获取企业信息详情
        /// </summary>
        internal static BaseModel<WebsiteEnterpriseModel> GetWebsiteEnterpriseDetails()
        {
            // A parameterless GET for the company profile, which `EditWebsiteEnterprise` saves
            // back.
            return GetServiceResult<WebsiteEnterpriseModel>("api/site/company/getcompanyinfo");
        }
        /// <summary>
        /// 网站管理/企业信息——编辑
        /// </summary>
        internal static BaseModel<object> EditWebsiteEnterprise(WebsiteEnterpriseModel model)
        {
            // Posts the whole company model as JSON through the `object` overload.
            return PostJson<object>("api/site/company/savecompanyinfo", model);
        }

        /// <summary>
        /// 网站管理/二级公司——列表
        /// </summary>
        internal static BaseModel<WebsiteSubEnterpriseListModel> GetWebsiteSubEnterpriseList()
        {
            // The list route takes no paging parameters, so everything the server returns comes in
            // one result.
            return GetServiceResult<WebsiteSubEnterpriseListModel>("api/cms/company/secondcompany/getlist");
        }

        /// <summary>
        /// 网站管理/二级公司——详情
        /// </summary>
        internal static BaseModel<WebsiteSubEnterpriseModel> GetWebsiteSubEnterpriseDetails(int id)
        {
            // The id is part of the path.
            return GetServiceResult<WebsiteSubEnterpriseModel>(string.Format("api/cms/company/secondcompany/detail/{0}", id));
        }
        /// <summary>
        /// 网站管理/二级公司——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteSubEnterprise(WebsiteSubEnterpriseModel model)
        {
            // Builds seven form pairs; `Id` is the only formatted value, and the string fields are
            // passed through even when null.
            return PostServiceResult<object>("api/cms/company/secondcompany/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),//四个必填
                new KeyValuePair<string, string>("Address", model.Address), new KeyValuePair<string, string>("CompanyName", model.CompanyName),//两个必填
                new KeyValuePair<string, string>("Email", model.Email), new KeyValuePair<string, string>("Fax", model.Fax), new KeyValuePair<string, string>("MobilePhone", model.MobilePhone),//四个必填
                new KeyValuePair<string, string>("Phone", model.Phone) });
        }
        /// <summary>
        /// 网站管理/二级公司——删除【列表项操作】
        /// </summary>
        internal static BaseModel<object> DeleteWebsiteSubEnterprise(int id)
        {
            // A delete issued through the GET helper, with the id in the path and no body.
            return GetServiceResult<object>(string.Format("api/cms/company/secondcompany/delete/{0}", id));
        }
        #endregion 网站管理/企业信息

        #region 网站管理/新闻中心
        /// <summary>
        /// 网站管理/新闻中心——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteNewsCenterListModel> GetWebsiteNewsCenterList(int pageIndex, string column, string status)
        {
            // The node and state strings are inserted into the query as given, with no URL
            // encoding, while `keyword`, `begintime` and `endtime` are always sent empty. For
            // example, column `"3"`, status `"1"` and page 2 end with
            // `nodeid=3&...&state=1&pagesize=10&pageindex=2`.
            return GetServiceResult<WebsiteNewsCenterListModel>(string.Format("api/cms/information/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/新闻中心——详情
        /// </summary>
        internal static BaseModel<WebsiteNewsCenterModel> GetWebsiteNewsCenterDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteNewsCenterModel>(string.Format("api/cms/information/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/新闻中心——是否可以添加新闻资源
        /// </summary>
        internal static BaseModel<bool> CanWebsiteAddNewsSource()
        {
            // Returns `BaseModel<bool>`, which only the GET helper can produce, because the POST
            // helpers need a class type.
            return GetServiceResult<bool>("api/cms/information/canaddnewssource");
        }

        /// <summary>
        /// 网站管理/新闻中心——添加新闻资源
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteNewsSource(WebsiteNewsSourceModel model)
        {
            // Only `NodeId` and `LinkUrl` are posted; `NodeId` is formatted, so a 0 is still sent.
            return PostServiceResult<object>("api/cms/information/newssourceaddoredit", new[] { new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("LinkUrl", model.LinkUrl) });
        }

        /// <summary>
        /// 网站管理/新闻中心——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteNewsCenter(WebsiteNewsCenterModel model)
        {
            // Every numeric and flag field goes through `string.Format`, so bools become `"True"`
            // or `"False"`. Text fields are passed raw and may be null.
            return PostServiceResult<object>("api/cms/information/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Title", model.Title), new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("ContentInfo", model.ContentInfo), new KeyValuePair<string, string>("Desc", model.Desc),
                new KeyValuePair<string, string>("Author", model.Author), new KeyValuePair<string, string>("Source", model.Source),
                new KeyValuePair<string, string>("ImageUrl", model.ImageUrl), new KeyValuePair<string, string>("IsHot", string.Format("{0}", model.IsHot)),
                new KeyValuePair<string, string>("IsNew", string.Format("{0}", model.IsNew)), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/新闻中心——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteNewsCenterEnabled(int id)
        {
            // The id is in the path, and the toggle result carries only a code and message.
            return PostServiceResult<object>(string.Format("api/cms/information/disorena/{0}", id));
        }

        /// <summary>
        /// 网站管理/新闻中心——置顶取消
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteNewsCenterTop(int id)
        {
            // Uses the `recorena` route, distinct from the `disorena` route used to enable or
            // disable the same item.
            return PostServiceResult<object>(string.Format("api/cms/information/recorena/{0}", id));
        }
        #endregion 网站管理/新闻中心

        #region 网站管理/人才招聘
        /// <summary>
        /// 网站管理/人才招聘——查询条件数据
        /// </summary>
        internal static BaseModel<WebsiteRecruitmentSelectInfo> GetWebsiteRecruitmentSelectList()
        {
            // A parameterless GET for the option lists used to filter and edit job postings.
            return GetServiceResult<WebsiteRecruitmentSelectInfo>("api/cms/job/getselectinfo");
        }

        /// <summary>
        /// 网站管理/人才招聘——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteRecruitmentListModel> GetWebsiteRecruitmentList(int pageIndex)
        {
            // Unlike the other CMS lists, node and state are fixed at `-1` in the URL, and only
            // the page index comes from the caller.
            return GetServiceResult<WebsiteRecruitmentListModel>(string.Format("api/cms/job/getlist?nodeid=-1&keyword=&begintime=&endtime=&state=-1&pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/人才招聘——详情
        /// </summary>
        internal static BaseModel<WebsiteRecruitmentModel> GetWebsiteRecruitmentDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteRecruitmentModel>(string.Format("api/cms/job/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/人才招聘——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteRecruitment(WebsiteRecruitmentModel model)
        {
            // Posts the full job form. `JobNum`, `Negotiable`, `State` and `Auto` are formatted;
            // province and city ids are passed as the strings the model holds.
            return PostServiceResult<object>("api/cms/job/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)), new KeyValuePair<string, string>("JobName", model.JobName),
                new KeyValuePair<string, string>("JobNum", string.Format("{0}", model.JobNum)), new KeyValuePair<string, string>("WorkType", model.WorkType),
                new KeyValuePair<string, string>("WorkPlace", model.WorkPlace), new KeyValuePair<string, string>("Edu", model.Edu),
                new KeyValuePair<string, string>("Salary", model.Salary), new KeyValuePair<string, string>("Negotiable", string.Format("{0}", model.Negotiable)),
                new KeyValuePair<string, string>("WorkYear", model.WorkYear), new KeyValuePair<string, string>("Age", model.Age),
                new KeyValuePair<string, string>("Desc", model.Desc), new KeyValuePair<string, string>("Province", model.Province),
                new KeyValuePair<string, string>("ProvinceId", model.ProvinceId), new KeyValuePair<string, string>("City", model.City),
                new KeyValuePair<string, string>("CityId", model.CityId), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/人才招聘——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteRecruitmentEnabled(int id)
        {
            // Same `disorena` toggle pattern as the other CMS modules.
            return PostServiceResult<object>(string.Format("api/cms/job/disorena/{0}", id));
        }
        #endregion 网站管理/人才招聘

        #region 网站管理/成功案例
        /// <summary>
        /// 网站管理/成功案例——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteSuccessfulCaseListModel> GetWebsiteSuccessfulCaseList(int pageIndex, string column, string status)
        {
            // Same query template as the news list, with column and status inserted unencoded and
            // empty keyword and date filters.
            return GetServiceResult<WebsiteSuccessfulCaseListModel>(string.Format("api/cms/case/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/成功案例——详情
        /// </summary>
        internal static BaseModel<WebsiteSuccessfulCaseModel> GetWebsiteSuccessfulCaseDetails(int id)
        {
            // The id is a path segment under the case route.
            return GetServiceResult<WebsiteSuccessfulCaseModel>(string.Format("api/cms/case/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/成功案例——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteSuccessfulCase(WebsiteSuccessfulCaseModel model)
        {
            // Sends the eleven fields shared by the case, channel, service and solution editors;
            // only `Id`, `NodeId`, `State` and `Auto` are formatted.
            return PostServiceResult<object>("api/cms/case/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Title", model.Title), new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("ContentInfo", model.ContentInfo), new KeyValuePair<string, string>("Desc", model.Desc),
                new KeyValuePair<string, string>("ImageUrl", model.ImageUrl), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/成功案例——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteSuccessfulCaseEnabled(int id)
        {
            // Toggles a case by id in the path.
            return PostServiceResult<object>(string.Format("api/cms/case/disorena/{0}", id));
        }
        #endregion 网站管理/成功案例

        #region 网站管理/渠道合作
        /// <summary>
        /// 网站管理/渠道合作——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteChannelCooperationListModel> GetWebsiteChannelCooperationList(int pageIndex, string column, string status)
        {
            // Uses the shared CMS list template with fixed empty filters and a page size of 10.
            return GetServiceResult<WebsiteChannelCooperationListModel>(string.Format("api/cms/channel/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/渠道合作——详情
        /// </summary>
        internal static BaseModel<WebsiteChannelCooperationModel> GetWebsiteChannelCooperationDetails(int id)
        {
            // Reads one channel entry by id in the path.
            return GetServiceResult<WebsiteChannelCooperationModel>(string.Format("api/cms/channel/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/渠道合作——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteChannelCooperation(WebsiteChannelCooperationModel model)
        {
            // Sends the same eleven fields as the case editor, under the channel route.
            return PostServiceResult<object>("api/cms/channel/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Title", model.Title), new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("ContentInfo", model.ContentInfo), new KeyValuePair<string, string>("Desc", model.Desc),
                new KeyValuePair<string, string>("ImageUrl", model.ImageUrl), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/渠道合作——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteChannelCooperationEnabled(int id)
        {
            // Same path-based toggle as the other CMS modules.
            return PostServiceResult<object>(string.Format("api/cms/channel/disorena/{0}", id));
        }
        #endregion 网站管理/渠道合作

        #region 网站管理/服务案例
        /// <summary>
        /// 网站管理/服务案例——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteServiceListModel> GetWebsiteServiceList(int pageIndex, string column, string status)
        {
            // Uses the shared CMS list template under the `service` route.
            return GetServiceResult<WebsiteServiceListModel>(string.Format("api/cms/service/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/服务案例——详情
        /// </summary>
        internal static BaseModel<WebsiteServiceModel> GetWebsiteServiceDetails(int id)
        {
            // Reads one service entry by path id.
            return GetServiceResult<WebsiteServiceModel>(string.Format("api/cms/service/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/服务案例——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteService(WebsiteServiceModel model)
        {
            // Sends the shared eleven-field form; null text fields are passed through to the
            // helper as null.
            return PostServiceResult<object>("api/cms/service/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Title", model.Title), new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("ContentInfo", model.ContentInfo), new KeyValuePair<string, string>("Desc", model.Desc),
                new KeyValuePair<string, string>("ImageUrl", model.ImageUrl), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/服务案例——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteServiceEnabled(int id)
        {
            // Toggles a service entry by id.
            return PostServiceResult<object>(string.Format("api/cms/service/disorena/{0}", id));
        }
        #endregion 网站管理/服务案例

        #region 网站管理/解决方案
        /// <summary>
        /// 网站管理/解决方案——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteSolutionListModel> GetWebsiteSolutionList(int pageIndex, string column, string status)
        {
            // Uses the shared CMS list template under the `solution` route.
            return GetServiceResult<WebsiteSolutionListModel>(string.Format("api/cms/solution/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/解决方案——详情
        /// </summary>
        internal static BaseModel<WebsiteSolutionModel> GetWebsiteSolutionDetails(int id)
        {
            // Reads one solution entry by path id.
            return GetServiceResult<WebsiteSolutionModel>(string.Format("api/cms/solution/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/解决方案——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteSolution(WebsiteSolutionModel model)
        {
            // Sends the shared eleven-field form under the solution route.
            return PostServiceResult<object>("api/cms/solution/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Title", model.Title), new KeyValuePair<string, string>("NodeId", string.Format("{0}", model.NodeId)),
                new KeyValuePair<string, string>("ContentInfo", model.ContentInfo), new KeyValuePair<string, string>("Desc", model.Desc),
                new KeyValuePair<string, string>("ImageUrl", model.ImageUrl), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }

        /// <summary>
        /// 网站管理/解决方案——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteSolutionEnabled(int id)
        {
            // Toggles a solution entry by id.
            return PostServiceResult<object>(string.Format("api/cms/solution/disorena/{0}", id));
        }
        #endregion 网站管理/解决方案

        #region 网站设置
        #region 网站设置/Banner设置
        /// <summary>
        /// 网站管理/Banner设置——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteBannerListModel> GetWebsiteBannerList(int pageIndex)
        {
            // This list uses a page size of 5 rather than the 10 used elsewhere, so page 3 starts
            // after 10 banners.
            return GetServiceResult<WebsiteBannerListModel>(string.Format("api/site/banner/getlist?pagesize=5&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/Banner设置——详情
        /// </summary>
        internal static BaseModel<WebsiteBannerModel> GetWebsiteBannerDetails(int id)
        {
            // The id goes into the query string instead of the path.
            return GetServiceResult<WebsiteBannerModel>(string.Format("api/site/banner/GetDetail?id={0}", id));
        }

        /// <summary>
        /// 网站管理/Banner设置——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteBanner(WebsiteBannerModel model)
        {
            // Serializes the banner model here and posts it through the string overload, which is
            // equivalent to passing the model to the `object` overload.
            return PostJson<object>("api/site/banner/edit", JsonConvert.SerializeObject(model));
        }

        /// <summary>
        /// 网站管理/Banner设置——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteBannerEnabled(int id)
        {
            // Toggles by `?id=` in the query, not by a path segment.
            return PostServiceResult<object>(string.Format("api/site/banner/ToggleIsEnable?id={0}", id));
        }
        #endregion 网站设置/Banner设置

        #region 网站设置/SEO设置
        /// <summary>
        /// 网站管理/SEO设置——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteSeoSettingListModel> GetWebsiteSeoSettingList(int pageIndex)
        {
            // Page size is fixed at 10 for SEO node settings.
            return GetServiceResult<WebsiteSeoSettingListModel>(string.Format("api/systemset/nodeset/getlist?pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/SEO设置——详情
        /// </summary>
        internal static BaseModel<WebsiteSeoSettingModel> GetWebsiteSeoSettingDetails(int id)
        {
            // The id is a path segment under `getseodetail`.
            return GetServiceResult<WebsiteSeoSettingModel>(string.Format("api/systemset/nodeset/getseodetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/SEO设置——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteSeoSetting(WebsiteSeoSettingModel model)
        {
            // Posts only the id, the three meta fields and the formatted `Auto` flag; other model
            // fields are not sent.
            return PostServiceResult<object>("api/systemset/nodeset/editseo", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("MetaTitle", model.MetaTitle),
                new KeyValuePair<string, string>("MetaDesc", model.MetaDesc), new KeyValuePair<string, string>("MetaKeyword", model.MetaKeyword),
                new KeyValuePair<string, string>("Auto", string.Format("{0}", model.Auto)) });
        }
        #endregion 网站设置/SEO设置

        #region 网站设置/在线客服设置
        /// <summary>
        /// 网站管理/在线客服设置——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteOnlineCustomServiceListModel> GetWebsiteOnlineCustomServiceList(int pageIndex)
        {
            // Page size is fixed at 10 for the customer-service list.
            return GetServiceResult<WebsiteOnlineCustomServiceListModel>(string.Format("api/systemset/cs/getlist?pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/在线客服设置——详情
        /// </summary>
        internal static BaseModel<WebsiteOnlineCustomServiceModel> GetWebsiteOnlineCustomServiceDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteOnlineCustomServiceModel>(string.Format("api/systemset/cs/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/在线客服设置——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteOnlineCustomService(WebsiteOnlineCustomServiceModel model)
        {
            // Posts four fields, with `Id` and `State` formatted as numbers.
            return PostServiceResult<object>("api/systemset/cs/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Name", model.Name), new KeyValuePair<string, string>("QQAccount", model.QQAccount),
                new KeyValuePair<string, string>("State", string.Format("{0}", model.State)) });
        }

        /// <summary>
        /// 网站管理/在线客服设置——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteOnlineCustomServiceEnabled(int id)
        {
            // The same `disorena` toggle shape as the CMS modules, under the `systemset` route.
            return PostServiceResult<object>(string.Format("api/systemset/cs/disorena/{0}", id));
        }
        #endregion 网站设置/在线客服设置

        #region 网站设置/友情链接
        /// <summary>
        /// 网站管理/友情链接——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteFriendlyLinkListModel> GetWebsiteFriendlyLinkList(int pageIndex)
        {
            // Page size is fixed at 10 for friendly links.
            return GetServiceResult<WebsiteFriendlyLinkListModel>(string.Format("api/systemset/link/getlist?pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/友情链接——详情
        /// </summary>
        internal static BaseModel<WebsiteFriendlyLinkModel> GetWebsiteFriendlyLinkDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteFriendlyLinkModel>(string.Format("api/systemset/link/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/友情链接——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteFriendlyLink(WebsiteFriendlyLinkModel model)
        {
            // Posts the name, link URL and the formatted id and state.
            return PostServiceResult<object>("api/systemset/link/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("Name", model.Name), new KeyValuePair<string, string>("LinkUrl", model.LinkUrl),
                new KeyValuePair<string, string>("State", string.Format("{0}", model.State)) });
        }

        /// <summary>
        /// 网站管理/友情链接——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteFriendlyLinkEnabled(int id)
        {
            // Toggles one link by id in the path.
            return PostServiceResult<object>(string.Format("api/systemset/link/disorena/{0}", id));
        }
        #endregion 网站设置/友情链接
        #endregion 网站设置

        #region 咨询留言
        /// <summary>
        /// 网站管理/咨询留言——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteFeedbackListModel> GetWebsiteFeedbackList(int pageIndex)
        {
            // Page size is fixed at 10 for feedback messages.
            return GetServiceResult<WebsiteFeedbackListModel>(string.Format("api/systemset/feedback/getlist?pagesize=10&pageindex={0}", pageIndex));
        }

        /// <summary>
        /// 网站管理/咨询留言——详情
        /// </summary>
        internal static BaseModel<WebsiteFeedbackRecordModel> GetWebsiteFeedbackDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteFeedbackRecordModel>(string.Format("api/systemset/feedback/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/咨询留言——删除
        /// </summary>
        internal static BaseModel<object> DeleteWebsiteFeedback(int id)
        {
            // A deletion sent as a POST with the id in the path and no body, unlike the
            // sub-company delete, which uses GET.
            return PostServiceResult<object>(string.Format("api/systemset/feedback/delete/{0}", id));

        }
        #endregion 咨询留言

        #region 网站管理/域名维护
        /// <summary>
        /// 网站管理/域名维护——详情
        /// </summary>
        internal static BaseModel<WebsiteDomainNameModel> GetWebsiteDomainNameDetails()
        {
            return GetServiceResult<WebsiteDomainNameModel>("api/systemset/dnspod/getdetail");
        }

        /// <summary>
        /// 网站管理/域名维护——编辑
        /// </summary>
        internal static BaseModel<object> EditWebsiteDomainName(WebsiteDomainNameModel model)
        {
            return PostServiceResult<object>("api/systemset/dnspod/edit", new[] { new KeyValuePair<string, string>("Copyright", model.Copyright),
                new KeyValuePair<string, string>("DomainUrl", model.DomainUrl) });
        }
        #endregion 网站管理/域名维护

        #region 网站管理/栏目管理
        /// <summary>
        /// 栏目下拉框二级列表
        /// </summary>
        internal static BaseModel<WebsiteColumnRecordModel[]> GetWebsiteColumnManagementColumnSelectList(bool hasDisabled = true)
        {
            // Formats the bool directly, so the query carries `hasDisabled=True` or
            // `hasDisabled=False` with a capital letter.
            return GetServiceResult<WebsiteColumnRecordModel[]>(string.Format("api/site/common/GetFirstNodes?hasDisabled={0}", hasDisabled));
        }
        /// <summary>
        /// 栏目模板下拉列表
        /// </summary>
        internal static BaseModel<WebsiteColumnRecordModel[]> GetWebsiteColumnManagementModuleSelectList()
        {
            // A parameterless GET that reuses the column record array type for the template
            // choices.
            return GetServiceResult<WebsiteColumnRecordModel[]>("api/columnset/getmodule");
        }

        /// <summary>
        /// 网站管理/栏目管理——列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteColumnManagementListModel> GetWebsiteColumnManagementList(int pageIndex, string column, string status)
        {
            // Uses the shared list query template under `columnset`, with node and status inserted
            // as given.
            return GetServiceResult<WebsiteColumnManagementListModel>(String.Format("api/columnset/getlist?nodeid={0}&keyword=&begintime=&endtime=&state={1}&pagesize=10&pageindex={2}", column, status, pageIndex));
        }

        /// <summary>
        /// 网站管理/栏目管理——详情
        /// </summary>
        internal static BaseModel<WebsiteColumnManagementModel> GetWebsiteColumnManagementDetails(int id)
        {
            // The id is a path segment.
            return GetServiceResult<WebsiteColumnManagementModel>(string.Format("api/columnset/getdetail/{0}", id));
        }

        /// <summary>
        /// 网站管理/栏目管理——添加修改
        /// </summary>
        internal static BaseModel<object> AddOrEditWebsiteColumnManagement(WebsiteColumnManagementModel model)
        {
            // `ParentId`, `ModuleId`, `Id` and `State` are formatted; `NodeName` is passed as-is.
            return PostServiceResult<object>("api/columnset/addoredit", new[] { new KeyValuePair<string, string>("Id", string.Format("{0}", model.Id)),
                new KeyValuePair<string, string>("ParentId", string.Format("{0}", model.ParentId)), new KeyValuePair<string, string>("NodeName", model.NodeName),
                new KeyValuePair<string, string>("ModuleId", string.Format("{0}", model.ModuleId)), new KeyValuePair<string, string>("State", string.Format("{0}", model.State)) });
        }

        /// <summary>
        /// 网站管理/栏目管理——启用关闭
        /// </summary>
        internal static BaseModel<object> ToggleWebsiteColumnManagementEnabled(int id)
        {
            // Toggles a column by id in the path.
            return PostServiceResult<object>(string.Format("api/columnset/disorena/{0}",id));
        }
        #endregion 网站管理/栏目管理

        #region 网站管理/模板管理
        /// <summary>
        /// 模板管理——行业分类数据
        /// </summary>
        internal static BaseModel<WebsiteIndustryRecordModel[]> GetWebsiteIndustryList()
        {
            // Returns an array directly inside `BaseModel`, which the GET helper allows without a
            // `class, new()` constraint.
            return GetServiceResult<WebsiteIndustryRecordModel[]>("api/site/getwebsiteindustrylist");
        }

        /// <summary>
        /// 模板管理——列表
        /// </summary>
        /// <param name="industry">行业分类</param>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteTemplateModel> GetWebsiteTemplateList(int industry, int pageIndex, int pageSize)
        {
            // Page size is supplied by the caller here. Industry 3, size 12 and page 1 produce
            // `industry=3&pagesize=12&pageindex=1`.
            return GetServiceResult<WebsiteTemplateModel>(string.Format("api/woms/getwebsitetemplatelist?industry={0}&pagesize={1}&pageindex={2}", industry, pageSize, pageIndex));
        }
        #endregion 网站管理/模板管理

        #region 皮肤
        /// <summary>
        /// 设置皮肤
        /// </summary>
        internal static BaseModel<object> SetWebsiteSkin(string skin)
        {
            // Sends a single form pair whose value is the skin string; the result carries only a
            // status.
            return PostServiceResult<object>("api/user/setskin", new[] { new KeyValuePair<string, string>("", skin) });
        }
        #endregion 皮肤

        #region 统计
        #region 来源
        /// <summary>
        /// 来源列表、图
        /// </summary>
        internal static BaseModel<object> GetWebsiteOrigin(DateTime? startTime, DateTime? endTime)
        {
            // Concatenating a null string yields an empty string, so missing dates give
            // `beginTime=&endTime=`. Set dates use the `yyyy-MM-dd` pattern.
            return GetServiceResult<object>(
                "api/flow/flowstatistic/getsourcelist?beginTime=" + startTime?.ToString("yyyy-MM-dd") +
                "&endTime=" + endTime?.ToString("yyyy-MM-dd"));
        }
        #endregion 来源

        #region 访客分析
        /// <summary>
        /// 访客分析列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<WebsiteVisitorAnalysisListModel> GetWebsiteVisitorAnalysisList(int pageIndex, DateTime? startTime, DateTime? endTime)
        {
            // `string.Format` renders a null argument as empty, so absent dates leave `BeginTime=`
            // and `endtime=` blank. `page` and `ip` are always sent empty.
            return GetServiceResult<WebsiteVisitorAnalysisListModel>(string.Format("api/flow/flowstatistic/getvisitorlist?page=&ip=&pageSize=10&pageindex={0}&BeginTime={1}&endtime={2}",
                pageIndex, startTime?.ToString("yyyy-MM-dd"), endTime?.ToString("yyyy-MM-dd")));
        }
        #endregion 访客分析
        #endregion 统计

        #region 评估
        /// <summary>
        /// 刷新关键词排名（时效较长，需要60秒才能刷新排名）
        /// </summary>
        internal static BaseModel<object> RefreshRankingSite()
        {
            // Triggers a refresh for the site rankings. The summary notes results take about a
            // minute, so calling `GetRankingInfoSite` immediately may return the previous state.
            return GetServiceResult<object>("api/site/ranking/refreshranking");
        }

        /// <summary>
        /// 获取关键词排名数据
        /// </summary>
        internal static BaseModel<KeywordsRankingInfoModel> GetRankingInfoSite()
        {
            // A parameterless GET for the ranking summary.
            return GetServiceResult<KeywordsRankingInfoModel>("api/site/ranking/getrankinginfo");
        }

        /// <summary>
        /// 获取关键词排名列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        /// <param name="searchEngine">搜索引擎（百度=”baidu“,搜狗=”sogou“,360=”haosou“）</param>
        internal static BaseModel<KeywordsRankingListModel> GetRankingListSite(int pageIndex, string searchEngine, int pageSize = 10)
        {
            // The engine string is inserted unencoded as `SeType`. For example, `"baidu"`, page 1
            // and the default size give `SeType=baidu&PageIndex=1&PageSize=10`.
            return GetServiceResult<KeywordsRankingListModel>(string.Format("api/site/ranking/getrankinglist?SeType={0}&PageIndex={1}&PageSize={2}", searchEngine, pageIndex, pageSize));
        }
        #endregion

        #region 发稿
        /// <summary>
        /// 获取发稿列表
        /// </summary>
        /// <param name="pageIndex">页数</param>
        internal static BaseModel<IssueListSiteModel> GetIssueListSite(int pageIndex, DateTime? startDate, DateTime? endDate, string title, string issueSource)
        {
            // Unlike the business-info lists, a null date here stays a null value instead of `""`,
            // and no page size is sent.
            return GetServiceResult<IssueListSiteModel>("api/site/getissuelist", new[] {
                new KeyValuePair<string, string>("pageIndex", string.Format("{0}", pageIndex)),
                new KeyValuePair<string, string>("BeginTime", startDate?.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("EndTime", endDate?.ToString("yyyy-MM-dd")),
            new KeyValuePair<string, string>("Keyword", title) });
        }
        #endregion

        #region 通用功能
        /// <summary>
        /// 获取关键词/内容里的违禁词列表
        /// </summary>
        /// <param name="hash">内容哈希值</param>
        internal static BaseModel<CheckFilterWordsModel> CheckFilterWordsFusion(string hash)
        {
            // The `type` value is fixed and only the caller's hash varies.
            return GetServiceResult<CheckFilterWordsModel>("api/common/checkfilterwords", new[] {
                new KeyValuePair<string, string>("type", "5"), new KeyValuePair<string, string>("hash", hash) });
        }
        #endregion

        #region VI工具配置
        /// <summary>
        /// 获取首页基础数据
        /// </summary>
        internal static BaseModel<HomeIndexModel> GetHomeIndex()
        {
            // A parameterless GET for the home screen data.
            return GetServiceResult<HomeIndexModel>("api/obravio/getclienthome");
        }
        #endregion

        #region 借用首页
        /// <summary>
        /// 获取用户信息
        /// </summary>
        internal static BaseModel<UserModel> GetUserInfo()
        {
            // Returns the `UserModel` that `EditUserInfo` later posts back field by field.
            return GetServiceResult<UserModel>("api/common/getuserinfo");
        }
        #endregion

        /// <summary>
        /// The GET path used by every read method. It has no type constraint, so `T` can be `bool`,
        /// `string` or an array.
        /// </summary>
        private static BaseModel<T> GetServiceResult<T>(string url, IEnumerable<KeyValuePair<string, string>> data = null)
        {
            // Deserializes the response as `BaseModel<T>`. A null result is handled below instead
            // of being passed to the caller.
            var result = HttpClientHelper.GetResponseWithJsonAccept<BaseModel<T>>(url, data);
            // The code checks run only on a real response, and each check reacts to just one code,
            // so a single response triggers at most one of them.
            if (result != null)
            {
                CheckNewVersion(result.Code);
                CheckUser(result.Code, result.Msg);
            }
            else
            {
                // `int.MinValue` marks a local failure that no normal server code should match, so
                // callers can tell it from server codes. The message tells the user the network is
                // unavailable and to check their settings.
                result = new BaseModel<T> { Code = int.MinValue, Msg = "当前网络不可用，请检查你的网络设置" };
            }
            return result;
        }

        /// <summary>
        /// The form-POST path. The `class, new()` constraint means a `T` such as `string` or `bool`
        /// cannot be used here.
        /// </summary>
        private static BaseModel<T> PostServiceResult<T>(string url, IEnumerable<KeyValuePair<string, string>> data = null) where T : class, new()
        {
            // `data` may be null for actions that carry everything in the URL; the helper receives
            // it unchanged.
            var result = HttpClientHelper.PostResponseWithJsonAccept<BaseModel<T>>(url, data);
            if (result != null)
            {
                CheckNewVersion(result.Code);
                CheckUser(result.Code, result.Msg);
            }
            else
            {
                result = new BaseModel<T> { Code = int.MinValue, Msg = "当前网络不可用，请检查你的网络设置" };
            }
            return result;
        }

        /// <summary>
        /// The raw-JSON POST path. The string is sent as the body as given, so the caller must pass
        /// text that is already serialized.
        /// </summary>
        private static BaseModel<T> PostJson<T>(string url, string data) where T : class, new()
        {
            // Uses the JSON-posting call of `HttpClientHelper`, then applies the same null
            // fallback and code checks as the other helpers.
            var result = HttpClientHelper.PostJsonWithJsonAccept<BaseModel<T>>(url, data);
            if (result != null)
            {
                CheckNewVersion(result.Code);
                CheckUser(result.Code, result.Msg);
            }
            else
            {
                result = new BaseModel<T> { Code = int.MinValue, Msg = "当前网络不可用，请检查你的网络设置" };
            }
            return result;
        }

        /// <summary>
        /// Overload resolution picks this version only when the argument's static type is not
        /// `string`. A JSON string typed as `object` would therefore be serialized a second time
        /// into a quoted string.
        /// </summary>
        private static BaseModel<T> PostJson<T>(string url, object data) where T : class, new()
        {
            // Serializes with the default `JsonConvert` settings and hands the text to the string
            // overload.
            return PostJson<T>(url, JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// Reacts only to the new-version code; every other code is left for the caller to handle.
        /// </summary>
        private static void CheckNewVersion(int code)
        {
            // Compares against the integer value of `ResultCode.Error_Common_HasNewVersion`,
            // because `Code` is stored as an `int`.
            if(code == (int)ResultCode.Error_Common_HasNewVersion)
            {
                // On the UI thread the restart is run directly. From a worker thread it is queued
                // at `Send` priority with `BeginInvoke`, which does not wait, so the caller still
                // receives its result.
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == App.Current.Dispatcher.Thread.ManagedThreadId) ReportHasUpdate();
                else App.Current.Dispatcher.BeginInvoke(new Action(ReportHasUpdate), System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Reacts only to the user-not-found code and passes the server's message on for display.
        /// </summary>
        private static void CheckUser(int code, string msg)
        {
            // Compared as an `int`, like the version check.
            if (code == (int)ResultCode.Error_User_NotFindUser)
            {
                // Same thread test as `CheckNewVersion`. The message is forwarded as the
                // `BeginInvoke` argument so that it reaches `ReportNotFindUser` on the dispatcher
                // thread.
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == App.Current.Dispatcher.Thread.ManagedThreadId) ReportNotFindUser(msg);
                else App.Current.Dispatcher.BeginInvoke(new Action<string>(ReportNotFindUser), System.Windows.Threading.DispatcherPriority.Send, msg);
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread through `CheckNewVersion`.
        /// </summary>
        static void ReportHasUpdate()
        {
            // The restart is delegated entirely to `Launcher`; nothing else is done here.
            Launcher.Restart();
        }

        /// <summary>
        /// Runs on the dispatcher thread. Several failing requests can queue this method, so it is
        /// guarded below against acting more than once.
        /// </summary>
        static void ReportNotFindUser(string msg)
        {
            // Atomically changes `HasLogout` from 0 to 1, so only the first caller that sees 0
            // proceeds. This class never resets the flag, so later user-not-found responses do
            // nothing.
            if (System.Threading.Interlocked.CompareExchange(ref Launcher.HasLogout, 1, 0) == 0)
            {
                // The message is shown even when the main window is hidden; the empty second
                // argument is passed as given.
                Launcher.ShowMessage(msg, "");
                // If `MainWindow` is null, the comparison is false and no logout runs. When the
                // window is visible, the callback is invoked only if one is set.
                if (Launcher.MainWindow?.Visibility == Visibility.Visible) Launcher.LogoutCallback?.Invoke();
            }
        }
    }
}
