using System;
using System.Text;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A note in both forms: RTF, as the .mpp file stores it, and plain text. Built from either
    /// form; text that starts with "{\rtf" is taken as RTF.
    /// </summary>
    public class MPPNote
    {
        private string m_rtf;
        private string m_plain;

        public MPPNote(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                m_rtf = string.Empty;
                m_plain = string.Empty;
            }
            else if (text.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                m_rtf = text;
                m_plain = MPPFile.RtfToText(text);
            }
            else
            {
                m_plain = text;
                m_rtf = MPPFile.TextToRtf(Escape(text));
            }
        }

        public string RTFText
        {
            get
            {
                return m_rtf;
            }
        }

        public string PlainText
        {
            get
            {
                return m_plain;
            }
        }

        public bool isEmpty
        {
            get
            {
                return string.IsNullOrEmpty(m_plain);
            }
        }

        /// <summary>
        /// Escapes \, { and }, turns line breaks into \par and characters above 127 into \uN?
        /// (N signed, as RTF wants it).
        /// </summary>
        private static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text.Replace("\r\n", "\n"))
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    sb.Append("\\par\r\n");
                }
                else if (c > 127)
                {
                    sb.Append("\\u").Append((short)c).Append('?');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
