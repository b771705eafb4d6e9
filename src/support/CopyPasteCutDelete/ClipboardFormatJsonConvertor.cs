/*
 * Converts a ClipboardFormat to compact JSON with Json.NET and back, using default settings, so no
 * type names are written or read.
 */
using Newtonsoft.Json;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class ClipboardFormatJsonConvertor
    {
        public static ClipboardFormat ConvertFromJson(string text)
        {
            return (JsonConvert.DeserializeObject<ClipboardFormat>(text));
        }

        public static string ConvertToJson(ClipboardFormat clipboardFormat)
        {
            return JsonConvert.SerializeObject(clipboardFormat, Formatting.None);
        }
    }
}
