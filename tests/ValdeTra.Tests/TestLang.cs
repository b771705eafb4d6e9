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

        internal static Lang Load()
        {
            Lang lang = new Lang();
            using (Stream stream = Open(null))
                lang.LoadLangFile(stream);
            Lang.PrefetchDisplayNames("{0}", Open);
            return lang;
        }
    }
}
