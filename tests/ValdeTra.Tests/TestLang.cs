using System.IO;
using ValdeTra.Mpp;

namespace ValdeTra.Tests
{
    /// <summary>
    /// The English language file shipped with the library, loaded as a caller loads it; it also
    /// stands in for every language when the display names are fetched.
    /// </summary>
    internal static class TestLang
    {
        private static Stream Open(string name)
        {
            return typeof(MPPFile).Assembly.GetManifestResourceStream("ValdeTra.src.xml.English.xml");
        }

        private static readonly object s_lock = new object();
        private static bool s_prefetched;

        /// <summary>
        /// The display names are fetched once: they live in static tables that test classes
        /// running side by side read, and fetching rebuilds them.
        /// </summary>
        internal static Lang Load()
        {
            Lang lang = new Lang();
            using (Stream stream = Open(null))
                lang.LoadLangFile(stream);
            lock (s_lock)
            {
                if (!s_prefetched)
                {
                    Lang.PrefetchDisplayNames("{0}", Open);
                    s_prefetched = true;
                }
            }
            return lang;
        }
    }
}
