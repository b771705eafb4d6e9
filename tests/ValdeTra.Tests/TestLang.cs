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

        // The display names are a static cache that PrefetchDisplayNames empties and fills
        // again; test classes run in parallel, so it is filled once, before any test reads it.
        private static readonly object s_prefetch = new object();
        private static bool s_prefetched;

        internal static Lang Load()
        {
            Lang lang = new Lang();
            using (Stream stream = Open(null))
                lang.LoadLangFile(stream);
            lock (s_prefetch)
            {
                if (!s_prefetched)
                    Lang.PrefetchDisplayNames("{0}", Open);
                s_prefetched = true;
            }
            return lang;
        }
    }
}
