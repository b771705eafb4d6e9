// Stand-in for the maker's statistics model library (VelvarioStatisticsModel_PCL): only what this code uses.

namespace VelvarioStatisticsModel_PCL
{
    /// <summary>
    /// The product, licence and client the file was opened with.
    /// </summary>
    public class PlatformStatisticsModel
    {
        public string OpenFrom { get; set; }
        public string LicenseDates { get; set; }
        public string LicenseEmail { get; set; }
        public string LicenseKey { get; set; }
        public string LicenseMode { get; set; }
        public string LicenseName { get; set; }
        public string LicenseToken { get; set; }
        public string LicenseType { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string Browser { get; set; }
        public string OperatingSystem { get; set; }
        public string UserIP { get; set; }
        public string DateFormat { get; set; }
    }
}
