// Stand-in for the maker's statistics model library (VelvarioStatisticsModel_PCL): only what this code uses.

namespace VelvarioStatisticsModel_PCL
{
    /// <summary>
    /// What is known of the opened file itself.
    /// </summary>
    public class FileDataModel
    {
        public byte[] Data { get; set; }
        public bool Protected { get; set; }
        public bool OpenError { get; set; }
        public string ErrorName { get; set; }
        public string ProjectName { get; set; }
        public double OpenDuration { get; set; }
        public string CreatedWith { get; set; }
        public int FormatVersion { get; set; }
        public int DefaultLanguageID { get; set; }
        public bool StandardUSHours { get; set; }
    }
}
