/*
 * Four refreshing kinds, numbered 0 to 3 in declaration order.
 */
namespace MarketingPlatform.Client.Model
{
    public enum KeywordsRefreshingType
    {
        B2bDiamonds,
        B2bKeywords,
        ImsKeywords,
        OemKeywords
    }
}
