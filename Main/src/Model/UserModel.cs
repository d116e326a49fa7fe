/*
 * Shapes of the platform's replies about a user and their company, the audit state, nodes of the
 * industry category tree and a product's release options.
 */
namespace MarketingPlatform.Client.Model
{
    public class UserModel
    {
        public UserInfo UserInfo { get; set; }

        public CompanyInfo CompanyInfo { get; set; }

        public Audit Audit { get; set; }
    }

    public class UserInfo
    {
        public string Name { get; set; }

        public string Sex { get; set; }

        public string Tel { get; set; }

        public string Mobile { get; set; }

        public string MobileBackup { get; set; }

        public string QQ { get; set; }
    }

    public class CompanyInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// 行业ID
        /// </summary>
        public string Industry { get; set; }

        public string Website { get; set; }

        public string Address { get; set; }

        public string CompanyLogo { get; set; }

        public string QRCode { get; set; }

        public string CompanyLicense { get; set; }

        public string Introduce { get; set; }
    }

    /// <summary>
    /// 审核状态，State 取 UserStatus 或 ProductStatus 的值
    /// </summary>
    public class Audit
    {
        public int State { get; set; }

        public string StateDesc { get; set; }

        public string StateMsg { get; set; }
    }

    /// <summary>
    /// One industry category; HasChildren decides whether KeywordsAddByCategory gives it a dummy
    /// child to load on expand, and Id is the parent id for that load.
    /// </summary>
    public class TreeNode
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool HasChildren { get; set; }
    }

    /// <summary>
    /// Id holds the product's id; ReleaseOptionDialog fills it together with the three flags from
    /// its checkboxes.
    /// </summary>
    public class ReleaseOptionModel
    {
        public int Id { get; set; }

        public bool CustomerExt { get; set; }

        public bool IsCombinIntro { get; set; }

        public bool IsIssuePicture { get; set; }
    }
}
