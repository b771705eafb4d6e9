using System.IO;
using ValdeTra.Mpp;
using Xunit;

// The library keeps process-wide state (display names, calendar tables), as a program that runs one plan at a time does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValdeTra.Tests
{
    /// <summary>
    /// The English language file shipped with the library, loaded as a caller loads it; it also
    /// stands in for every language when the display names are fetched, once for all tests.
    /// </summary>
    internal static class TestLang
    {
        private static readonly object Prefetched = new object();
        private static bool m_prefetched;

        private static Stream Open(string name)
        {
            return typeof(MPPFile).Assembly.GetManifestResourceStream("ValdeTra.src.xml.English.xml");
        }

        internal static Lang Load()
        {
            Lang lang = new Lang();
            using (Stream stream = Open(null))
                lang.LoadLangFile(stream);
            // The display names are process-wide: a program fetches them once, so the tests do too.
            lock (Prefetched)
            {
                if (!m_prefetched)
                    Lang.PrefetchDisplayNames("{0}", Open);
                m_prefetched = true;
            }
            return lang;
        }
    }
}
