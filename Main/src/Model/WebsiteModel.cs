/*
 * Data shapes for the platform's website content. WebsiteSeoSettingModel carries an Id and the
 * page meta fields, and the column content models inherit it, so each item carries its own meta
 * fields. Success cases, channel cooperations, services and solutions share one set of fields and
 * differ only by type; news adds author, source and two flags, and recruitment derives straight
 * from the meta model with its own job fields. The remaining types are flat records with their own
 * Id or none at all.
 */
namespace MarketingPlatform.Client.Model
{
    /// <summary>
    /// Base of the content models below; its Id is their only Id, since none of them declares
    /// another.
    /// </summary>
    public class WebsiteSeoSettingModel
    {
        public int Id { get; set; }

        public string MetaTitle { get; set; }

        public string MetaKeyword { get; set; }

        public string MetaDesc { get; set; }

        public bool Auto { get; set; }
    }

    /// <summary>
    /// 栏目内容（成功案例、渠道合作、服务案例、解决方案、新闻）的共同字段
    /// </summary>
    public class WebsiteSuccessfulCaseModel : WebsiteSeoSettingModel
    {
        public string Title { get; set; }

        public int NodeId { get; set; }

        public string ContentInfo { get; set; }

        public string Desc { get; set; }

        public string ImageUrl { get; set; }

        public int State { get; set; }
    }

    /// <summary>
    /// These three add no members; they hold exactly the fields of WebsiteSuccessfulCaseModel, and
    /// only the type tells them apart.
    /// </summary>
    public class WebsiteChannelCooperationModel : WebsiteSuccessfulCaseModel { }

    public class WebsiteServiceModel : WebsiteSuccessfulCaseModel { }

    public class WebsiteSolutionModel : WebsiteSuccessfulCaseModel { }

    /// <summary>
    /// The one column model that adds fields to WebsiteSuccessfulCaseModel: author and source text
    /// and two flags.
    /// </summary>
    public class WebsiteNewsCenterModel : WebsiteSuccessfulCaseModel
    {
        public string Author { get; set; }

        public string Source { get; set; }

        public bool IsHot { get; set; }

        public bool IsNew { get; set; }
    }

    /// <summary>
    /// Derived from the meta model rather than WebsiteSuccessfulCaseModel, so it has no Title,
    /// ContentInfo or ImageUrl and declares its own NodeId, Desc and State.
    /// </summary>
    public class WebsiteRecruitmentModel : WebsiteSeoSettingModel
    {
        public int NodeId { get; set; }

        public string JobName { get; set; }

        public int JobNum { get; set; }

        public string WorkType { get; set; }

        public string WorkPlace { get; set; }

        public string Edu { get; set; }

        public string Salary { get; set; }

        public bool Negotiable { get; set; }

        public string WorkYear { get; set; }

        public string Age { get; set; }

        public string Desc { get; set; }

        /// <summary>
        /// Places come as name and id pairs, Province with ProvinceId and City with CityId.
        /// </summary>
        public string Province { get; set; }

        public string ProvinceId { get; set; }

        public string City { get; set; }

        public string CityId { get; set; }

        public int State { get; set; }
    }

    /// <summary>
    /// Not derived from the meta model, so a column record carries no meta fields.
    /// </summary>
    public class WebsiteColumnManagementModel
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string NodeName { get; set; }

        public int ModuleId { get; set; }

        public int State { get; set; }
    }

    public class WebsiteSubEnterpriseModel
    {
        public int Id { get; set; }

        public string Address { get; set; }

        public string CompanyName { get; set; }

        public string Email { get; set; }

        public string Fax { get; set; }

        public string MobilePhone { get; set; }

        public string Phone { get; set; }
    }

    public class WebsiteProductCategoryModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int State { get; set; }
    }

    public class WebsiteOnlineCustomServiceModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string QQAccount { get; set; }

        public int State { get; set; }
    }

    public class WebsiteFriendlyLinkModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string LinkUrl { get; set; }

        public int State { get; set; }
    }

    /// <summary>
    /// Has no Id of its own; NodeId and LinkUrl are its only fields.
    /// </summary>
    public class WebsiteNewsSourceModel
    {
        public int NodeId { get; set; }

        public string LinkUrl { get; set; }
    }

    public class WebsiteDomainNameModel
    {
        public string Copyright { get; set; }

        public string DomainUrl { get; set; }
    }

    /// <summary>
    /// Each template carries its title, thumbnail and link along with the WebsiteServiceAvailable
    /// flag.
    /// </summary>
    public class WebsiteTemplateRecordModel
    {
        public string Title { get; set; }

        public string Thumbnail { get; set; }

        public string Url { get; set; }

        public bool WebsiteServiceAvailable { get; set; }
    }

    // Replies that no screen of this program reads yet.
    public class BusinessInfoReleaseRecordModel { }
    public class CurrentServiceSiteModel { }
    public class HomeIndexModel { }
    public class IssueListSiteModel { }
    public class KeywordsRankingInfoModel { }
    public class KeywordsRankingListModel { }
    public class ProductSiteModel { }
    public class ProductIntroductionSiteModel { }
    public class ProductKeywordsSiteModel { }
    public class WebsiteBannerListModel { }
    public class WebsiteBannerModel { }
    public class WebsiteChannelCooperationListModel { }
    public class WebsiteColumnManagementListModel { }
    public class WebsiteColumnRecordModel { }
    public class WebsiteEnterpriseModel { }
    public class WebsiteFeedbackListModel { }
    public class WebsiteFeedbackRecordModel { }
    public class WebsiteFriendlyLinkListModel { }
    public class WebsiteIndustryRecordModel { }
    public class WebsiteNewsCenterListModel { }
    public class WebsiteOnlineCustomServiceListModel { }
    public class WebsiteProductCategoryListModel { }
    public class WebsiteRecruitmentListModel { }
    public class WebsiteRecruitmentSelectInfo { }
    public class WebsiteSeoSettingListModel { }
    public class WebsiteServiceListModel { }
    public class WebsiteSolutionListModel { }
    public class WebsiteSubEnterpriseListModel { }
    public class WebsiteSuccessfulCaseListModel { }
    public class WebsiteTemplateModel { }
    public class WebsiteVisitorAnalysisListModel { }
}
