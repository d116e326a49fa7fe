/*
 * Fixed integer ids for website nodes, numbered 1 to 16 without gaps and usable wherever a
 * compile-time constant is required, such as switch labels.
 */
namespace MarketingPlatform.Client.Website
{
    /// <summary>
    /// 基本节点
    /// </summary>
    public static class BaseNodes
    {
        /// <summary>
        /// Home starts the sequence at 1, so 0 names no node here.
        /// </summary>
        public const int Home = 1;
        public const int Product = 2;
        public const int NewsCenter = 3;
        public const int ChannelCooperation = 4;
        public const int SuccessfulCase = 5;
        /// <summary>
        /// 解决方案
        /// </summary>
        public const int Solution = 6;
        /// <summary>
        /// 服务与支持
        /// </summary>
        public const int Service = 7;
        public const int About = 8;

        /// <summary>
        /// 企业资讯
        /// </summary>
        public const int EnterpriseNews = 9;
        /// <summary>
        /// 行业资讯
        /// </summary>
        public const int IndustryNews = 10;
        public const int CoorperationEnterprises = 11;
        public const int FAQ = 12;
        public const int ServicePolicy = 13;
        public const int EnterpriseProfile = 14;
        public const int Recruitment = 15;
        /// <summary>
        /// ContactUs holds the highest id, 16, and nothing here checks that the numbers stay
        /// unique.
        /// </summary>
        public const int ContactUs = 16;
    }
}
