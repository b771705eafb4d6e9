/*
 * Holds one clipboard payload as HTML, plain text and ClipboardFormat JSON.
 */
namespace ValdeTra.support.CopyPasteCutDelete
{
    public class ClipboardData
    {
        public string HTMLFormat { get; set; }
        public string UnicodeText { get; set; }
        public string ClipboardFormatJson { get; set; }
    }
}
