using System.Collections.Generic;
using System.Text;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Turns RTF (the notes of tasks, resources and assignments) into plain text.
    /// </summary>
    internal static class RichTextStripper
    {
        /// <summary>
        /// Groups that start with one of these control words hold no text of the document.
        /// </summary>
        private static readonly HashSet<string> Destinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer",
            "headerl", "headerr", "headerf", "footerl", "footerr", "footerf", "fldinst",
            "listtable", "listoverridetable", "rsidtbl", "filetbl", "revtbl", "generator",
            "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl"
        };

        /// <summary>
        /// Windows-1252 characters 0x80 to 0x9F, which differ from Latin-1.
        /// </summary>
        private const string Cp1252High = "\u20AC\u0081\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u008D\u017D\u008F" +
                                          "\u0090\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u009D\u017E\u0178";

        /// <summary>
        /// Returns the text of the RTF: paragraphs and line breaks end in "\n", tabs stay tabs,
        /// \'hh is read as Windows-1252 and \uN as Unicode (its \ucN fallback characters skipped).
        /// The \par that closes the last paragraph adds no line. Text that is not RTF, and null,
        /// come back unchanged.
        /// </summary>
        internal static string StripRichTextFormat(string rtf)
        {
            // TrimStart lets whitespace come before the "{\rtf" header, so plain notes can be
            // passed in as they are.
            if (rtf == null || !rtf.TrimStart().StartsWith("{\\rtf"))
                return rtf;

            var text = new StringBuilder();
            // Per open group: whether its text is skipped, and how many fallback characters follow \uN.
            var ignored = new Stack<bool>();
            var ucSkips = new Stack<int>();
            bool ignore = false;
            int ucSkip = 1;
            int toSkip = 0;

            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    // A new group starts with its parent's settings; restoring them at '}' ends a
                    // dropped destination with its own group.
                    ignored.Push(ignore);
                    ucSkips.Push(ucSkip);
                    // A group boundary ends any fallback run that is still pending.
                    toSkip = 0;
                    i++;
                }
                else if (c == '}')
                {
                    // An unmatched '}' keeps the current state instead of popping an empty stack.
                    if (ignored.Count > 0)
                    {
                        ignore = ignored.Pop();
                        ucSkip = ucSkips.Pop();
                    }
                    toSkip = 0;
                    i++;
                }
                else if (c == '\\' && i + 1 < rtf.Length)
                {
                    char next = rtf[i + 1];
                    if (char.IsLetter(next))
                    {
                        // A control word is its letters, then an optional '-' and digits, then at
                        // most one space, which belongs to the word and is consumed.
                        int start = i + 1;
                        i = start;
                        while (i < rtf.Length && char.IsLetter(rtf[i]))
                            i++;
                        string word = rtf.Substring(start, i - start);
                        int paramStart = i;
                        if (i < rtf.Length && rtf[i] == '-')
                            i++;
                        while (i < rtf.Length && char.IsDigit(rtf[i]))
                            i++;
                        string param = rtf.Substring(paramStart, i - paramStart);
                        bool hasParam = param.Length > 0 && param != "-";
                        if (i < rtf.Length && rtf[i] == ' ')
                            i++;

                        if (Destinations.Contains(word))
                            ignore = true;
                        else if (word == "uc" && hasParam)
                            ucSkip = int.Parse(param);
                        else if (word == "u" && hasParam)
                        {
                            int code = int.Parse(param);
                            toSkip = 0;
                            Append(text, ignore, ref toSkip, (char)(code < 0 ? code + 65536 : code));
                            toSkip = ucSkip;
                        }
                        else
                        {
                            string s = WordText(word);
                            if (s != null)
                                Append(text, ignore, ref toSkip, s);
                        }
                    }
                    else if (next == '\'' && i + 3 < rtf.Length)
                    {
                        // Exactly two hex digits are read. If the string ends before both are
                        // there, the else branch below skips just the backslash and the quote.
                        int b = int.Parse(rtf.Substring(i + 2, 2), System.Globalization.NumberStyles.HexNumber);
                        // Bytes 0x80 to 0x9F are looked up at b - 0x80 (0x93 is index 19). Other
                        // bytes are used as Latin-1 code points. An \'hh also counts as one
                        // fallback character.
                        Append(text, ignore, ref toSkip, b >= 0x80 && b <= 0x9F ? Cp1252High[b - 0x80] : (char)b);
                        i += 4;
                    }
                    else
                    {
                        // \* marks a destination this code does not know, so its group is dropped.
                        if (next == '*')
                            ignore = true;
                        else if (next == '\\' || next == '{' || next == '}')
                            Append(text, ignore, ref toSkip, next);
                        else if (next == '~')
                            Append(text, ignore, ref toSkip, '\u00A0');
                        else if (next == '_')
                            Append(text, ignore, ref toSkip, '\u2011');
                        else if (next == '\r' || next == '\n')
                            Append(text, ignore, ref toSkip, "\n");
                        // Other control symbols, such as \- and \|, add nothing.
                        i += 2;
                    }
                }
                else
                {
                    // Raw line breaks are only layout in RTF.
                    if (c != '\r' && c != '\n')
                        Append(text, ignore, ref toSkip, c);
                    i++;
                }
            }

            // Only one trailing newline is cut: "a\par b\par" gives "a\nb", while two closing \par
            // give "a\n\n" cut to "a\n".
            if (text.Length > 0 && text[text.Length - 1] == '\n')
                text.Length--;
            return text.ToString();
        }

        /// <summary>
        /// The text a control word stands for, or null for a word that only formats.
        /// </summary>
        private static string WordText(string word)
        {
            // The words that map to text here are kept even inside a fallback run, since Append
            // still consumes them as one fallback character.
            switch (word)
            {
                case "par":
                case "line":
                case "sect":
                case "page":
                    return "\n";
                case "tab":
                    return "\t";
                case "emdash":
                    return "\u2014";
                case "endash":
                    return "\u2013";
                case "emspace":
                case "enspace":
                case "qmspace":
                    return " ";
                case "bullet":
                    return "\u2022";
                case "lquote":
                    return "\u2018";
                case "rquote":
                    return "\u2019";
                case "ldblquote":
                    return "\u201C";
                case "rdblquote":
                    return "\u201D";
                default:
                    return null;
            }
        }

        private static void Append(StringBuilder text, bool ignore, ref int toSkip, char c)
        {
            // A fallback character is consumed even in a dropped group, so toSkip still falls as
            // it would in shown text.
            if (toSkip > 0)
                toSkip--;
            else if (!ignore)
                text.Append(c);
        }

        private static void Append(StringBuilder text, bool ignore, ref int toSkip, string s)
        {
            // A whole string, such as the "\n" of \par, counts as a single fallback character.
            if (toSkip > 0)
                toSkip--;
            else if (!ignore)
                text.Append(s);
        }
    }
}
