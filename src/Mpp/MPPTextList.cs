using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A list of names as a task shows them (resource names, initials, groups), e.g.
    /// "Bob[50%],Steel[3 t],Travel[$200.00],Ann". Each name may carry extra text in brackets:
    /// units for a work resource, a quantity and label for a material resource, an amount for a
    /// cost resource. Items are separated by the file's list delimiter (',' without a file);
    /// a delimiter inside brackets does not split.
    /// </summary>
    public class MPPTextList : IEnumerable<string>
    {
        /// <summary>
        /// One resource of a resource names list, read by getItems.
        /// </summary>
        public class Item
        {
            public string name;
            /// <summary>The file's resource of that name, null when there is none yet.</summary>
            public Resource res;
            /// <summary>True for a work resource, false for material and cost ones.</summary>
            public bool isWork;
            /// <summary>The material label of a quantity ("t" for "3 t"), else empty.</summary>
            public string unitName;
            /// <summary>
            /// Units as a fraction for work (0.5 for 50%), the quantity for material, the amount
            /// for cost; -1 when no bracket text is given.
            /// </summary>
            public decimal units;
        }

        private readonly List<string> m_names = new List<string>();
        private readonly List<string> m_extData = new List<string>();
        private char m_delimiter = ',';

        public MPPTextList()
        {
        }

        public MPPTextList(string text)
        {
            Parse(text);
        }

        public MPPTextList(MPPFile file, string text)
        {
            m_delimiter = Delimiter(file);
            Parse(text);
        }

        /// <summary>
        /// The names, with their bracket text when <paramref name="withExtData"/> is true.
        /// </summary>
        public List<string> GetList(bool withExtData)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < m_names.Count; i++)
            {
                list.Add(withExtData ? ItemText(i) : m_names[i]);
            }
            return list;
        }

        /// <summary>
        /// True when one item's name is exactly <paramref name="name"/> (case sensitive, bracket
        /// text ignored).
        /// </summary>
        public bool ContainsExactly(string name)
        {
            return m_names.Contains(name);
        }

        /// <summary>
        /// The bracket text of the first item named <paramref name="name"/>, empty when it has
        /// none or there is no such item.
        /// </summary>
        public string GetExtData(string name)
        {
            int i = m_names.IndexOf(name);
            return i < 0 ? string.Empty : m_extData[i];
        }

        /// <summary>
        /// Gives the items named <paramref name="name"/> the name <paramref name="newName"/>,
        /// keeping their bracket text.
        /// </summary>
        internal void Rename(string name, string newName)
        {
            for (int i = 0; i < m_names.Count; i++)
            {
                if (m_names[i] == name)
                {
                    m_names[i] = newName;
                }
            }
        }

        public void SetExtData(string name, string extData)
        {
            int i = m_names.IndexOf(name);
            if (i >= 0)
            {
                m_extData[i] = extData ?? string.Empty;
            }
        }

        /// <summary>
        /// Splits the list again with the delimiter of <paramref name="file"/>, for a list read
        /// before the file's delimiter was known.
        /// </summary>
        public void convert(MPPFile file)
        {
            string text = ToString();
            m_delimiter = Delimiter(file);
            Parse(text);
        }

        /// <summary>
        /// The items by name (a repeated name counts once), each with the file's resource of that
        /// name and its units read from the bracket text.
        /// </summary>
        public Dictionary<string, Item> getItems(MPPFile file)
        {
            Dictionary<string, Item> items = new Dictionary<string, Item>();
            for (int i = 0; i < m_names.Count; i++)
            {
                if (items.ContainsKey(m_names[i]))
                {
                    continue;
                }
                Item item = new Item { name = m_names[i], isWork = true, unitName = string.Empty, units = -1 };
                item.res = file.getResourceByName(item.name);
                string ext = m_extData[i].Trim();
                if (ext.Length > 0)
                {
                    if (item.res != null && item.res.IsCost())
                    {
                        item.units = new MPPCost(file, ext).Cost;
                    }
                    else if (ext.EndsWith("%", StringComparison.Ordinal))
                    {
                        item.units = ParseNumber(ext.TrimEnd('%'), out _) / 100;
                    }
                    else
                    {
                        item.units = ParseNumber(ext, out string label);
                        item.unitName = label;
                        item.isWork = label.Length == 0;
                    }
                }
                if (item.res != null)
                {
                    item.isWork = item.res.IsWork();
                }
                items.Add(item.name, item);
            }
            return items;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return m_names.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The list as shown, which the constructors read back.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_names.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(m_delimiter);
                }
                sb.Append(ItemText(i));
            }
            return sb.ToString();
        }

        private string ItemText(int i)
        {
            return m_extData[i].Length == 0 ? m_names[i] : m_names[i] + "[" + m_extData[i] + "]";
        }

        private void Parse(string text)
        {
            m_names.Clear();
            m_extData.Clear();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == m_delimiter && depth == 0))
                {
                    AddItem(text.Substring(start, i - start));
                    start = i + 1;
                }
                else if (text[i] == '[')
                {
                    depth++;
                }
                else if (text[i] == ']' && depth > 0)
                {
                    depth--;
                }
            }
        }

        private void AddItem(string item)
        {
            string name = item.Trim();
            string ext = string.Empty;
            int open = name.IndexOf('[');
            if (open >= 0 && name.EndsWith("]", StringComparison.Ordinal))
            {
                ext = name.Substring(open + 1, name.Length - open - 2).Trim();
                name = name.Substring(0, open).Trim();
            }
            if (name.Length > 0)
            {
                m_names.Add(name);
                m_extData.Add(ext);
            }
        }

        /// <summary>
        /// The leading number of <paramref name="text"/> (0 when there is none) and the text after
        /// it.
        /// </summary>
        private static decimal ParseNumber(string text, out string rest)
        {
            string s = text.Trim();
            int end = 0;
            while (end < s.Length && (char.IsDigit(s[end]) || s[end] == '.' || s[end] == ',' || (end == 0 && s[end] == '-')))
            {
                end++;
            }
            rest = s.Substring(end).Trim();
            decimal value;
            string number = s.Substring(0, end);
            if (!decimal.TryParse(number, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                decimal.TryParse(number, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }
            return value;
        }

        private static char Delimiter(MPPFile file)
        {
            return file != null && file.Delimiter != '\0' ? file.Delimiter : ',';
        }
    }
}
