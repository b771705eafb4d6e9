// Stand-in for the maker's statistics model library (VelvarioStatisticsModel_PCL): only what this code uses.

namespace VelvarioStatisticsModel_PCL
{
    /// <summary>
    /// The usage statistics of one opened plan file, in sections.
    /// </summary>
    public class StatisticsModel
    {
        public FileDataModel File { get; set; }
        public PlatformStatisticsModel Platform { get; set; }
        public ProjectStatisticsModel PP365 { get; set; }
        public ProjectStatisticsModel MSP { get; set; }
    }
}
