/*
 * Holds a user's score for each activity category, alongside flags, per-category count limits and
 * a ranking, as plain settable properties. The only logic is Total, which recomputes the sum of
 * the score fields on every read.
 */
namespace MarketingPlatform.Client.Model
{
    public class UserScoreModel
    {
        public int Login { get; set; }
        /// <summary>
        /// HasLogin and HasRefreshed are separate from the Login and RefreshRanking scores and have
        /// no effect on Total.
        /// </summary>
        public bool HasLogin { get; set; }
        public int CompanyCertification { get; set; }
        public int RefreshRanking { get; set; }
        public bool HasRefreshed { get; set; }
        public int DiamondService { get; set; }
        public int DiamondProduct { get; set; }
        /// <summary>
        /// None of the Max...Count limits feed into Total, and nothing here caps a score by its
        /// limit.
        /// </summary>
        public int MaxDiamondProductCount { get; set; }
        public int DiamondIntroduction { get; set; }
        public int MaxDiamondIntroductionCount { get; set; }
        public int KeywordsService { get; set; }
        public int KeywordsProduct { get; set; }
        public int MaxKeywordsProductCount { get; set; }
        public int KeywordsIntroduction { get; set; }
        public int MaxKeywordsIntroductionCount { get; set; }
        public int Platform { get; set; }
        public int MaxPlatformCount { get; set; }

        /// <summary>
        /// Ranking is stored on its own and is not added into Total.
        /// </summary>
        public int Ranking { get; set; }

        /// <summary>
        /// Adds the ten score properties; for example, Login 5 and Platform 3 with all others 0
        /// gives 8.
        /// </summary>
        public int Total {
            get {
                return this.Login +
                       CompanyCertification +
                       RefreshRanking +
                       DiamondService +
                       DiamondProduct +
                       DiamondIntroduction +
                       KeywordsService +
                       KeywordsProduct +
                       KeywordsIntroduction +
                       Platform;
            }
        }
    }
}
