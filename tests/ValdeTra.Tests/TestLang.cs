using System;
using System.IO;
using ValdeTra.Mpp;

namespace ValdeTra.Tests
{
    /// <summary>
    /// The English language file of the repository, loaded once for the tests that make a new
    /// project as a caller does.
    /// </summary>
    internal static class TestLang
    {
        private static readonly object s_lock = new object();
        private static Lang s_lang;

        internal static string EnglishXml
        {
            get
            {
                string root = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "ValdeTra.csproj")))
                    root = Path.GetDirectoryName(root);
                return Path.Combine(root, "src", "xml", "English.xml");
            }
        }

        internal static Lang English
        {
            get
            {
                lock (s_lock)
                {
                    if (s_lang == null)
                    {
                        Lang lang = new Lang();
                        using (Stream stream = File.OpenRead(EnglishXml))
                            lang.LoadLangFile(stream);
                        Lang.PrefetchDisplayNames("{0}", name => File.OpenRead(EnglishXml));
                        s_lang = lang;
                    }
                    return s_lang;
                }
            }
        }
    }
}
