namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// One row of the keyword list (KeywordsListViewModel.Records).
    /// </summary>
    public class KeywordsRecordInfo
    {
    }
}
