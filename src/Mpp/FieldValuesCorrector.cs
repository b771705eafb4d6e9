/*
 * Rewrites a predecessor field value by splitting it on single spaces, dropping the empty pieces
 * and joining what remains with a comma or a space. A comma is placed when the earlier piece ends
 * in a digit or a letter and the next one starts with a digit. Any other pair keeps one space.
 */
using System.Linq;
using System.Text;

namespace ValdeTra.Mpp
{
    public static class FieldValuesCorrector
    {
        public static string GetCorrectPredecessorValue(string valueAsString)
        {
            var items = valueAsString.Split(' ');
            var sb = new StringBuilder();
            string previousValue;
            var startIndex = 0;
            // Leading or repeated spaces produce empty items. An input that is empty or all spaces
            // returns an empty string.
            while (startIndex < items.Length && string.IsNullOrEmpty(items[startIndex]))
            {
                startIndex++;
            }
            if (startIndex >= items.Length)
            {
                return string.Empty;
            }
            previousValue = items[startIndex];
            sb.Append(previousValue);
            for (var i = startIndex + 1; i < items.Length; i++)
            {
                var value = items[i];
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }

                // Example: "1 2FS +3d" becomes "1,2FS +3d". "1" followed by "2FS" gets a comma,
                // while "2FS" followed by "+3d" keeps a space.
                if (ShouldCommaBeAdded(previousValue, value))
                {
                    sb.Append(",");
                }
                else
                {
                    sb.Append(" ");
                }

                sb.Append(value);
                previousValue = value;
            }

            return sb.ToString();
        }

        private static bool ShouldCommaBeAdded(string previousValue, string currentValue)
        {
            // Both strings are non-empty here because empty items are skipped before this call, so
            // indexing the first and last characters is in range.
            return char.IsDigit(previousValue[previousValue.Length - 1]) && char.IsDigit(currentValue[0])
                   || char.IsLetter(previousValue[previousValue.Length - 1]) && char.IsDigit(currentValue[0]);
        }
    }
}
