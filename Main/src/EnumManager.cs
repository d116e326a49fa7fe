using MarketingPlatform.Client.Model;


namespace MarketingPlatform.Client
{
#region 公共枚举
    #region ResultCode

    
    /// <summary>
    /// API数据库返回code枚举
    /// </summary>
    public enum ResultCode
    {
        [System.ComponentModel.Description("发现新版本")]
        Error_Common_HasNewVersion = -1,
        [System.ComponentModel.Description("账号不存在")]
        Error_User_NotFindUser = 1000,
        [System.ComponentModel.Description("该用户已经在其他客户端登录")]
        Error_Gartevio_HasLogout = -26,
        [System.ComponentModel.Description("服务不存在！")]
        Error_Common_ServiceNotFound = 16,
        [System.ComponentModel.Description("服务已过期！")]
        Error_Common_ServiceOutOfDate = 17,


        /// <summary>
        /// 	找不到关键词服务
        /// </summary>
        [System.ComponentModel.Description("找不到关键词服务")]
        Error_Keyword_NotFindKeyService = 2004,
        /// <summary>
        /// 	关键词服务过期
        /// </summary>
        [System.ComponentModel.Description("关键词服务已过期")]
        Error_Keyword_ServiceOutOfDate = 2005,

        
        /// <summary>
        /// 没有开通服务
        /// </summary>
        [System.ComponentModel.Description("没有开通服务")]
        Error_NotFindOrder = 2008,
        [System.ComponentModel.Description("今天已经刷新过了，明天再试试吧")]
        Error_Diamond_HasRankingRefreshedYet = 8006,

        /// <summary>
        /// This code has an empty description, so any message shown for it must come from
        /// elsewhere.
        /// </summary>
        [System.ComponentModel.Description("")]
        Error_Common_NeedCertificate = 18
    }
    /// <summary>
    /// 网站建设---
    /// </summary>
    public enum ResultCodeWebsite
    {
        /// <summary>
        /// 	找不到来源分析信息
        /// </summary>
        [System.ComponentModel.Description("找不到来源分析信息")]
        Error_NotFindOrigin = 100004,
    }

    #endregion

    #region Status
    /// <summary>
    /// 公共状态
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// None is used as the "all" filter in queries, not as a stored state.
        /// </summary>
        [System.ComponentModel.Description("全部状态")]
        None = -1,
        [System.ComponentModel.Description("禁用")]
        Disabled = 0,
        [System.ComponentModel.Description("启用")]
        Enabled = 1
    }

    #endregion

#endregion
#region 账户枚举

    /// <summary>
    /// 账户类型"，1=个人，2=商企",
    /// </summary>
    public enum AgentType
    {
        /// <summary>
        /// Admin = 0 sits outside the personal/business pair named in the summary.
        /// </summary>
        [System.ComponentModel.Description("超级管理员")]
        Admin = 0,
        [System.ComponentModel.Description("个人")]
        Personal = 1,
        [System.ComponentModel.Description("商企")]
        Business = 2
    }
    /// <summary>
    /// 用户认证状态
    /// </summary>
    public enum UserStatus {

        /// <summary>
        /// 草稿
        /// </summary>
        [System.ComponentModel.Description("草稿")]
        Draft = 0,

        /// <summary>
        /// 待审核
        /// </summary>
        [System.ComponentModel.Description("待审核")]
        ToAudit = 1,

        /// <summary>
        /// 审核资料
        /// </summary>
        [System.ComponentModel.Description("审核资料")]
        AuditingFiles = 2,

        /// <summary>
        /// 审核执照
        /// </summary>
        [System.ComponentModel.Description("审核执照")]
        AuditingLicense = 3,

        /// <summary>
        /// 审核失败
        /// </summary>
        [System.ComponentModel.Description("审核失败")]
        Failure = 4,
        /// <summary>
        /// 审核通过
        /// </summary>
        [System.ComponentModel.Description("审核通过")]
        Success = 5,
        /// <summary>
        /// 初审失败
        /// </summary>
        [System.ComponentModel.Description("初审失败")]
        FilesFailure = 6,
    };

    /// <summary>
    /// 用户状态
    /// </summary>
    public enum UserIsEnabled
    {
        /// <summary>
        /// 禁用
        /// </summary>
        [System.ComponentModel.Description("禁用")]
        Disable=0,

        /// <summary>
        /// 启用
        /// </summary>
        [System.ComponentModel.Description("启用")]
        Enabled=1
    };
#endregion

   


#region 推广订单和产品 枚举

    /// <summary>
    /// 进入方式
    /// </summary>
    public enum AccessType {
        [System.ComponentModel.Description("直接访问")]
        DirectAccess = 0, //直接访问  
        [System.ComponentModel.Description("关键词访问")]
        KeyWordsAccess = 1, //关键词访问
        [System.ComponentModel.Description("外链访问")]
        OutsideAccess = 2,//外链访问
        [System.ComponentModel.Description("百度文库")]
        BaiduLibraryAccess = 3//百度文库 
    }

    /// <summary>
    /// 进入时间
    /// </summary>
    public enum AccessTime
    {
        [System.ComponentModel.Description("1-3分钟")]
        one_three =   0,//1-3分钟  
        [System.ComponentModel.Description("3-5分钟")]
        three_five =  1, //3-5分钟
        [System.ComponentModel.Description("5-10分钟")]
        five_ten =    2,
        [System.ComponentModel.Description("10-20分钟")]
        ten_twenty =  3
    }
    
   /// <summary>
   /// Numbered differently from UserStatus, with Failure = 2 here and 4 there, so the two must
   /// never be cast into each other. ProductRecordInfo's Can* rules depend on these members.
   /// </summary>
   public enum ProductStatus
   {
        /// <summary>
        /// 草稿
        /// </summary>
       [System.ComponentModel.Description("草稿")]
        Draft = 0,

        /// <summary>
        /// 待审核
        /// </summary>
       [System.ComponentModel.Description("待审核")]
        ToAudit = 1,

        /// <summary>
        /// 审核失败
        /// </summary>
       [System.ComponentModel.Description("审核失败")]
        Failure = 2,
        /// <summary>
        /// 推广中
        /// </summary>
       [System.ComponentModel.Description("审核通过")]
        Success = 3,
        /// <summary>
        /// 暂停推广
        /// </summary>
       [System.ComponentModel.Description("暂停推广")]
        Suspension = 4,

    }

    /// <summary>
    /// 上架状态
    /// </summary>
    public enum ProductMarketState
    {
        /// <summary>
        /// 下架
        /// </summary>
        [System.ComponentModel.Description("下架")]
        OffShelves = 0,

        /// <summary>
        /// 上架
        /// </summary>
        [System.ComponentModel.Description("上架")]
        OnShelves = 1,
        
    }

    /// <summary>
    /// Cast directly from the plan's ButtonState integer, so values must stay equal to the
    /// server's. On the plan page every state except Using shows the same apply label, not these
    /// descriptions.
    /// </summary>
    public enum ServicePurchaseType {
        /// <summary>
        /// 申请关键词服务
        /// </summary>
        [System.ComponentModel.Description("立即购买")]
        Purchase = 1,
        /// <summary>
        /// 续费关键词服务
        /// </summary>
        [System.ComponentModel.Description("立即续期")]
        Renewal = 2,
        /// <summary>
        /// 升级关键词服务
        /// </summary>
        [System.ComponentModel.Description("立即升级")]
        Upgrade = 3,
        /// <summary>
        /// 关键词服务结束
        /// </summary>
        [System.ComponentModel.Description("体验结束")]
        End = 4,
        /// <summary>
        /// 使用中
        /// </summary>
        [System.ComponentModel.Description("使用中")]
        Using = 5,
        /// <summary>
        /// 敬请期待
        /// </summary>
        [System.ComponentModel.Description("敬请期待")]
        ComingSoon = 6
    }
#endregion


#region 推广服务
    /// <summary>
    /// 订单服务类型 --- 后台关键词服务有用
    /// </summary>
    public enum OrderProductType
    {
        [System.ComponentModel.Description("关键词")]
        Keywords = 1,//关键词

        [System.ComponentModel.Description("网站建设")]
        Website = 2,//网站建设

        [System.ComponentModel.Description("短信")]
        Sms = 3, //短信

        [System.ComponentModel.Description("充值")]
        Recharge = 4 //充值

    }

    /// <summary>
    /// 搜索引擎类型（1=百度PC搜索，2=百度移动搜索，3=360pc搜索，4=360移动搜索，5=搜狗pc搜索，6=搜狗移动搜索），
    /// </summary>
    public enum SearchEngineType
    {
        /// <summary>
        /// 百度PC搜索
        /// </summary>
        [System.ComponentModel.Description("百度PC搜索")]
        BaiduPC = 1,
        /// <summary>
        /// 百度手机搜索
        /// </summary>
        [System.ComponentModel.Description("百度手机搜索")]
        BaiduMobile = 2,
        /// <summary>
        /// 360PC搜索
        /// </summary>
        [System.ComponentModel.Description("360PC搜索")]
        _360PC = 3,
        /// <summary>
        /// 360手机搜索
        /// </summary>
        [System.ComponentModel.Description("360手机搜索")]
        _360Mobile = 4,
        /// <summary>
        /// 搜狗PC搜索
        /// </summary>
        [System.ComponentModel.Description("搜狗PC搜索")]
        SouGouPC = 5,
        /// <summary>
        /// 搜狗手机搜索
        /// </summary>
        [System.ComponentModel.Description("搜狗手机搜索")]
        SouGouMobile = 6,
    }

    /// <summary>
    /// 引流任务类型   TrafficTaskType  (0=网站访问，1=关键词访问，2=外链访问，3=电商人气)
    /// </summary>
    public enum TrafficTaskType
    {
        /// <summary>
        /// 0=网站访问，
        /// </summary>
        [System.ComponentModel.Description("直接访问")]
        Website = 0,
        /// <summary>
        /// 1=关键词访问
        /// </summary>
        [System.ComponentModel.Description("关键词访问")]
        Keywords = 1,
        /// <summary>
        /// 2=外链访问
        /// </summary>
        [System.ComponentModel.Description("外链访问")]
        ExternalLink = 2,
        [System.ComponentModel.Description("电商人气")]
        ECommerce = 3,
        
    }
    #endregion
#region 媒体投放



    /// <summary>
    /// 应用投放状态
    /// </summary>
    public enum AdMediaReleaseStatus {

        /// <summary>
        /// 全部状态用于查询
        /// </summary>
        [System.ComponentModel.Description("全部状态")]
        None = -1, 

        /// <summary>
        /// 待审核
        /// </summary>
        [System.ComponentModel.Description("待审核")]
        ToAudit = 0, 

        /// <summary>
        /// 已发布
        /// </summary>
        [System.ComponentModel.Description("已出稿")]
        Success = 1,

        /// <summary>
        /// 审核不通过
        /// </summary>
        [System.ComponentModel.Description("被拒稿")]
        Failure = 2,
    };

    /// <summary>
    /// 广告订单状态
    /// </summary>
    public enum AdStatus
{
        /// <summary>
        /// 全部状态用于查询
        /// </summary>
        [System.ComponentModel.Description("全部状态")]
        None = -1, 

        /// <summary>
        /// 未支付
        /// </summary>
    [System.ComponentModel.Description("未支付")]
    NotPaid = 0, 

        /// <summary>
        /// 已支付
        /// </summary>
    [System.ComponentModel.Description("已支付")]
    Paid = 1
    };

    /// <summary>
    /// 发布要求
    /// </summary>
    public enum AdReleaseRequirements
{
    /// <summary>
    /// 默认无要求（可适当修改后发布）
    /// </summary>
    [System.ComponentModel.Description("默认无要求（可适当修改后发布）")]
    None = 0,

    /// <summary>
    /// 如添加免责声明的不发
    /// </summary>
    [System.ComponentModel.Description("如添加免责声明的不发")]
    NoDisclaimer = 1,

    /// <summary>
    /// 如没有入口页的媒体不发
    /// </summary>
    [System.ComponentModel.Description("如没有入口页的媒体不发")]
    NoEntryPageNotExists = 2,

    /// <summary>
    /// 按原稿发布不做任何修改
    /// </summary>
    [System.ComponentModel.Description("按原稿发布不做任何修改")]
    RemainUnchanged = 3,

    /// <summary>
    /// 如不能带超链接的不要发布
    /// </summary>
    [System.ComponentModel.Description("如不能带超链接的不要发布")]
    NoHyperlinkDisabled = 4,

    /// <summary>
    /// 如不能带网址微信的不要发布
    /// </summary>
    [System.ComponentModel.Description("如不能带网址微信的不要发布")]
    NoWebsiteAndWeChatDisabled = 5,

    /// <summary>
    /// 如不能带全部图片的不要发布
    /// </summary>
    [System.ComponentModel.Description("如不能带全部图片的不要发布")]
    NoAllPicturesDisabled = 6,

    /// <summary>
    /// 如要修改标题或内容的不要发布
    /// </summary>
    [System.ComponentModel.Description("如要修改标题或内容的不要发布")]
    NoTitleOrContentRequireModified = 7,
    };



#endregion


#region SEO搜索引擎优化
    /// <summary>
    /// 搜索引擎优化状态
    /// </summary>
    public enum SeoTaskStatus
    {
        /// <summary>
        /// 待审核
        /// </summary>
        [System.ComponentModel.Description("待审核")]
        ToAudit = 0,

        /// <summary>
        /// 审核通过
        /// </summary>
        [System.ComponentModel.Description("审核通过")]
        Success = 1,

        /// <summary>
        /// 审核不通过
        /// </summary>
        [System.ComponentModel.Description("审核失败")]
        Failure = 2,
        /// <summary>
        /// KeyWord has the same description as Failure, so a description lookup cannot tell them
        /// apart.
        /// </summary>
        [System.ComponentModel.Description("审核失败")]
        KeyWord =3

    };
#endregion


#region 批量短信
    /// <summary>
    /// 短信状态
    /// </summary>
    public  enum SmsStatus{
        /// <summary>
        /// 待发送
        /// </summary>
        [System.ComponentModel.Description("待发送")]
        ToSend = 1, 
        /// <summary>
        /// 发送成功
        /// </summary>
        [System.ComponentModel.Description("成功")]
        Success = 2, 
        /// <summary>
        /// 发送失败
        /// </summary>
        [System.ComponentModel.Description("失败")]
        Failure= 3
    };

    /// <summary>
    /// 短信类型
    /// </summary>
    public enum  SmsType{
        /// <summary>
        /// 常规短信
        /// </summary>
        [System.ComponentModel.Description("常规短信")]
        Normal =0, 

        /// <summary>
        /// 循环短信
        /// </summary>
        [System.ComponentModel.Description("循环短信")]
        Recycle=1
    };

    /// <summary>
    /// 推荐
    /// </summary>
    public enum Recommendation {
        /// <summary>
        /// -1 means all in filters and is not a stored value.
        /// </summary>
        [System.ComponentModel.Description("全部")]
        None = -1, 
        [System.ComponentModel.Description("未推荐")]
        NonRecommended = 0, 
        [System.ComponentModel.Description("已推荐")]
        Recommended=1
    };
#endregion

}
