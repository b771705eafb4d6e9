/*
 * Turns a grid selection of tasks or resources into clipboard data, and pastes such data back into
 * the grid. On copy, ClipboardDataForSelection builds three forms of the same selection:
 * tab-separated text, a JSON structured format and an HTML table. Each builder picks tasks or
 * resources with Utils.IsScreenTask and Utils.IsScreenResource. On paste, Paste prefers the JSON
 * form and falls back to the text. Rows are written from the top selected row downward, and rows
 * are inserted when the grid runs out. The static _numHiddenRows is the only shared state: Paste
 * resets it, and the task row lookup fills it lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValdeTra.Mpp;
using ValdeTra.Support.Collections;
using ValdeTra.support.SharedMPPFieldTypes;

namespace ValdeTra.support.CopyPasteCutDelete
{
    /// <summary>
    /// Every member is static. The class keeps no per-instance state, and _numHiddenRows is the
    /// only field.
    /// </summary>
    public class CopyPasteManager
    {
        /// <summary>
        /// -1 means "not counted yet". Paste resets it at the start of each paste.
        /// GetNextTaskAndCreateItIfItIsNecesarry counts the hidden tasks the first time it has to
        /// insert a row, then reuses that count for the rest of the same paste. Being static, it is
        /// shared by every caller.
        /// </summary>
        private static int _numHiddenRows = -1;

        /// <summary>
        /// The text and HTML forms cover only the validated columns of the selected rows. The
        /// structured form carries whole tasks or resources. ClipboardFormatJson is assigned only
        /// when that form holds at least one item; otherwise it is not assigned, and paste falls
        /// back to the text.
        /// </summary>
        public static ClipboardData ClipboardDataForSelection(ViewData viewData, BitMatrix bitMatrix, bool copyChildsForSelectedTasks = false)
        {
            var clipboardData                = new ClipboardData();

            // These are column indexes into viewData.Table.Columns. They are used by the text and
            // HTML builders but not by CreateClipboardFormat, which copies full rows.
            var columns          = ValidatorBitMatrix.ValidateAndReturnColumns(bitMatrix);

            StringBuilder unicodeBuilder     = UnicodeBuilder(viewData, bitMatrix, columns);
            // copyChildsForSelectedTasks only matters for task screens. There it makes every
            // selected task bring along its whole subtree.
            ClipboardFormat clipboardFormat  = CreateClipboardFormat(viewData, bitMatrix, copyChildsForSelectedTasks);
            StringBuilder htmlFormat         = CreateHtmlFormat(viewData, bitMatrix, columns);

            var any = clipboardFormat.Tasks.Count > 0 || clipboardFormat.Resources.Count > 0;
            if (any)
            {
                clipboardData.ClipboardFormatJson = ClipboardFormatJsonConvertor.ConvertToJson(clipboardFormat);
            }

            clipboardData.UnicodeText  = unicodeBuilder.ToString();
            clipboardData.HTMLFormat   = htmlFormat.ToString();

            return clipboardData;
        }

        /// <summary>
        /// Wraps an HTML fragment in the header-plus-page layout of the HTML clipboard format. The
        /// offsets are measured while the text is assembled, then written into the header
        /// placeholders. Each placeholder is exactly 10 characters and is replaced by a number
        /// right-aligned to width 10, so replacing it keeps the header length and the offsets
        /// already measured stay valid.
        /// </summary>
        public static string HtmlClipboardFormat(string html)
        {


            // The HTML clipboard format needs a text header holding the UTF-8 byte offsets of the
            // HTML and of the fragment; these placeholders are overwritten once the offsets are
            // known.
            const string Header = "Format:HTML Format\r\n"
                                + "Version:1.0\r\n"
                                + "StartHTML:XXXXXXXXX1\r\n"
                                + "EndHTML:XXXXXXXXX2\r\n"
                                + "StartFragment:XXXXXXXXX3\r\n"
                                + "EndFragment:XXXXXXXXX4\r\n"
                                ;

            // With the fixed header being 125 characters, this prefix being 162, and all-ASCII
            // input, StartHTML is 125 and StartFragment is 287. For an 8-character fragment,
            // EndFragment is 295, and after the 32-character closing part EndHTML is 327.
            const string HtmlStart = "<HTML>"
                                   + "<HEAD>"
                                   + "<style>"
                                   + ".prj0{font-size:8pt;font-family:Arial, sans-serif;"
                                   + "border:solid #B1BBCC .5pt;border-collapse:collapse;}"
                                   + "</style>"
                                   + "</HEAD>"
                                   + "<BODY>"
                                   + "<!--StartFragment-->"
                                   ;

            const string HtmlEnd   = "<!--EndFragment-->"
                                   + "</BODY>"
                                   + "</HTML>"
                                   ;

            var clipboard    = new StringBuilder();

            clipboard.Append(Header);


            // startHtml and startFragment are the builder's character length at that point.
            // endFragment and endHtml below are UTF-8 byte counts of everything appended so far.
            var startHtml    = clipboard.Length;
            clipboard.Append(HtmlStart);

            var startFragment      = clipboard.Length;
            clipboard.Append(html);
            var endFragment        = Encoding.UTF8.GetByteCount(clipboard.ToString());

            clipboard.Append(HtmlEnd);
            var endHtml            = Encoding.UTF8.GetByteCount(clipboard.ToString());

            clipboard = clipboard.Replace("XXXXXXXXX1", String.Format("{0,10}", startHtml));
            clipboard = clipboard.Replace("XXXXXXXXX2", String.Format("{0,10}", endHtml));

            clipboard = clipboard.Replace("XXXXXXXXX3", String.Format("{0,10}", startFragment));
            clipboard = clipboard.Replace("XXXXXXXXX4", String.Format("{0,10}", endFragment));

            return clipboard.ToString();

        }

        /// <summary>
        /// Finds the header text for a column in the HTML table. Field type 65535 always gets an
        /// empty title. Otherwise the order is: the column's own non-empty Title; then the file's
        /// column definition, using its custom name when HasCustom is set; then the enterprise
        /// extra fields when the column is marked extra; finally the built-in title tables.
        /// </summary>
        private static string GetTitleForColumn(ViewData viewData, Column column)
        {
            var         mFile      = viewData.mFile;
            var         fieldType  = column.FieldType;

            string      title      = null;

            var     classType      = ClassType.NONE;

            if (Utils.IsScreenTask(viewData))
            {
                classType = ClassType.TASK;
            }

            // This check runs after the task check, so if both screen tests were true the resource
            // tables would win. When neither is true, classType stays NONE and every ternary below
            // takes its resource branch.
            if (Utils.IsScreenResource(viewData))
            {
                classType = ClassType.RESOURCE;
            }


            if (fieldType != 65535)
            {
                if (!String.IsNullOrEmpty(column.Title))
                {
                    title = column.Title;
                }
                else if (mFile != null)
                {

                    if ((classType == ClassType.TASK) ? mFile.ColumnsTask.ContainsKey(column.FieldType) : mFile.ColumnsResource.ContainsKey(column.FieldType))
                    {
                        var td = (classType == ClassType.TASK) ? mFile.ColumnsTask[column.FieldType] : mFile.ColumnsResource[column.FieldType];
                        title = td.HasCustom ? td.CustomName : td.Name;
                    }
                    else
                    {
                        if (column.IsExtra)
                        {
                            title = (classType == ClassType.TASK) ? (string)mFile.Task_Enterprise_Extra_Fields[column.FieldType] : (string)mFile.Resource_Enterprise_Extra_Fields[column.FieldType];
                        }
                        else
                        {
                            title = (classType == ClassType.TASK) ? mFile.Column_Titles.TASK_COLUMNS[column.FieldType] : mFile.Column_Titles.RESOURCE_COLUMNS[column.FieldType];
                        }
                    }


                }
                else
                {
                    title = (classType == ClassType.TASK) ? mFile.Column_Titles.TASK_COLUMNS[column.FieldType] : mFile.Column_Titles.RESOURCE_COLUMNS[column.FieldType];
                }
            }
            else
            {
                title = "";
            }

            return title;
        }

        /// <summary>
        /// Emits one header row, then one row per selected visible task. A column is written only
        /// if its index is in columns, its width is above zero, and its field type is neither 23
        /// nor 205. UnicodeTaskBuilder applies the same filter, so the HTML and text columns line
        /// up.
        /// </summary>
        private static StringBuilder HtmlTaskBuilder(ViewData viewData, List<int> columns, IOrderedEnumerable<int> orderedRows)
        {

            const string TableStart         = "<table style='border:solid #B1BBCC .5pt;border-collapse:collapse' border=1 cellspacing=1 cellpadding=1>";
            const string TableEnd           = "</table>";
            const string LineStart          = "<tr>";
            const string LineEnd            = "</tr>";

            var         clipboard              = new StringBuilder();
            var         mFile               = viewData.mFile;


            clipboard.Append(TableStart);
            clipboard.Append(LineStart);


            for (int i = 0; i < viewData.Table.Columns.Count; i++)
            {
                var column        = (Column) viewData.Table.Columns[i];

                if (columns.Contains(i))
                {
                    if (column.Width > 0 && column.FieldType != 23 && column.FieldType != 205)
                    {
                        var title     = GetTitleForColumn(viewData, column);
                        var cell      = "<td class=prj0 bgcolor="+"#DFE3E8"+" width=514>" +
                                        " <span style='color:#363636;background" + " - color:#DFE3E8;pj-pattern:1'>" + title + "</span></td>";
                        clipboard.Append(cell);
                    }

                }
            }

            clipboard.Append(LineEnd);


            // Rows arrive in ascending order. Once one index is past the end of AllTasks, every
            // later one is too, so the loop stops instead of skipping. Hidden tasks and entries
            // that are not Task produce no row.
            foreach (var indexRow in orderedRows)
            {
                if (indexRow >= viewData.AllTasks.Count)
                {
                    break;
                }

                var task = viewData.AllTasks[indexRow] as Task;
                if (task != null && !task.IsHidden)
                {
                    clipboard.Append(LineStart);
                    for (var j = 0; j < viewData.Table.Columns.Count; j++)
                    {
                        var column    = (Column) viewData.Table.Columns[j];

                        if (columns.Contains(j))
                        {
                            var title     = column.getTitle(mFile);

                            if ((column.Width > 0 && column.FieldType != 23 && column.FieldType != 205))
                            {
                                // The HTML uses the file's default date view. The text form passes
                                // HPVTaskViewType.Numbers instead, so the two forms can render the
                                // same field differently.
                                var value = task.GetTaskFieldText(column.FieldType, mFile.OptionsViewDate.Default, mFile.Lang);

                                var cell = "<td class=prj0 bgcolor=white width=514>" +
                                            "<span style='color:black;pj-pattern:1'><span style='mso-spacerun:yes'></span>" + value +
                                           "</span></td>";
                                clipboard.Append(cell);
                            }
                        }

                    }
                    clipboard.Append(LineEnd);
                }
            }


            clipboard.Append(TableEnd);

            return clipboard;
        }

        /// <summary>
        /// Same layout as HtmlTaskBuilder, but for resources. It excludes field types 0 and 86
        /// instead, and it does not filter hidden rows. UnicodeResourceBuilder uses the same column
        /// filter.
        /// </summary>
        private static StringBuilder HtmlResourceBuilder(ViewData viewData, List<int> columns, IOrderedEnumerable<int> orderedRows)
        {

            const string TableStart         = "<table style='border:solid #B1BBCC .5pt;border-collapse:collapse' border=1 cellspacing=1 cellpadding=1>";
            const string TableEnd           = "</table>";
            const string LineStart          = "<tr>";
            const string LineEnd            = "</tr>";

            var         clipboard              = new StringBuilder();


            clipboard.Append(TableStart);
            clipboard.Append(LineStart);

            for (int i = 0; i < viewData.Table.Columns.Count; i++)
            {
                if (columns.Contains(i))
                {
                    var column    = (Column) viewData.Table.Columns[i];

                    if (column.Width > 0 && column.FieldType != 0 && column.FieldType != 86)
                    {
                        var title     = GetTitleForColumn(viewData, column);

                        var cell = "<td class=prj0 bgcolor=" + "#DFE3E8" + " width=514>" +
                                   " <span style='color:#363636;background" + " - color:#DFE3E8;pj-pattern:1'>" + title + "</span></td>";
                        clipboard.Append(cell);
                    }
                }
            }

            clipboard.Append(LineEnd);


            // The row opening is appended before the bounds check. An entry that is not a Resource
            // still yields a row, just with no cells.
            foreach (var indexRow in orderedRows)
            {
                clipboard.Append(LineStart);
                if (indexRow >= viewData.AllResources.Count)
                {
                    break;
                }

                var resource = viewData.AllResources[indexRow] as Resource;
                if (resource != null)
                    for (var j = 0; j < viewData.Table.Columns.Count; j++)
                    {
                        if (columns.Contains(j))
                        {
                            var column    = (Column) viewData.Table.Columns[j];
                            var mFile     = viewData.mFile;
                            var title     = column.getTitle(mFile);

                            if (column.Width > 0 && column.FieldType != 0 && column.FieldType != 86)
                            {
                                var value = resource.GetResourceFieldText(column.FieldType, mFile.OptionsViewDate.Default, mFile.Lang);

                                var cell = "<td class=prj0 bgcolor=white width=514>" +
                                            "<span style='color:black;pj-pattern:1'><span style='mso-spacerun:yes'></span>" + value +
                                           "</span></td>";
                                clipboard.Append(cell);
                            }
                        }

                    }
                clipboard.Append(LineEnd);
            }


            clipboard.Append(TableEnd);

            return clipboard;
        }

        /// <summary>
        /// Returns an empty ClipboardFormat on any other screen. That makes
        /// ClipboardDataForSelection leave the JSON form unassigned.
        /// </summary>
        private static ClipboardFormat CreateClipboardFormat(ViewData viewData, BitMatrix bitMatrix, bool copyChildsForSelectedTasks = false)
        {
            if (Utils.IsScreenTask(viewData))
            {
                return CreateHppFormatForTasks(viewData, bitMatrix, copyChildsForSelectedTasks);
            }
            else if (Utils.IsScreenResource(viewData))
            {
                return CreateHppFormatForResources(viewData, bitMatrix);
            }

            return new ClipboardFormat();
        }

        /// <summary>
        /// Adds one ClipboadResource per selected row, in ascending row order. It stops at the
        /// first row index beyond AllResources. Cell-level selection is not consulted, only
        /// GetSelectedRows.
        /// </summary>
        private static ClipboardFormat CreateHppFormatForResources(ViewData viewData, BitMatrix bitMatrix)
        {
            var clipboardFormat = new ClipboardFormat();

            if (bitMatrix.GetSelectedRows() != null)
            {
                foreach (var indexRow in bitMatrix.GetSelectedRows().OrderBy(row => row))
                {
                    if (indexRow >= viewData.AllResources.Count) break;

                    var resource = (Resource)viewData.AllResources[indexRow];

                    clipboardFormat.Resources.Add(new ClipboadResource(resource));                     
                }
            }

            return clipboardFormat;
        }



        /// <summary>
        /// Collects selected rows in ascending order and skips a task when a ClipboardTask carrying
        /// only the same UniqueID is already in the list. A collapsed summary task, or any task
        /// when copyChildsForSelectedTasks is set, also brings all its descendants. Its rows are
        /// hidden in the grid, so selecting it alone would otherwise lose them.
        /// </summary>
        private static ClipboardFormat CreateHppFormatForTasks(ViewData viewData, BitMatrix bitMatrix, bool copyChildsForSelectedTasks = false)
        {
            var clipboardFormat = new ClipboardFormat();

            if (bitMatrix.GetSelectedRows() != null)
            {
                foreach (var indexRow in bitMatrix.GetSelectedRows().OrderBy(row => row))
                {
                    if (indexRow >= viewData.AllTasks.Count) break;

                    var selectedTask = (Task)viewData.AllTasks[indexRow];

                    if (!clipboardFormat.Tasks.Contains(new ClipboardTask { UniqueID = selectedTask.UniqueID }))
                    {
                        clipboardFormat.Tasks.Add(new ClipboardTask(selectedTask));
                        // The descendants are appended right after their parent, so the list stays
                        // in outline order. PasteTasksFromHppFormat relies on that order when it
                        // derives outline levels.
                        if ((selectedTask.Summary && selectedTask.Collapsed) | copyChildsForSelectedTasks)
                        {
                            AddAllTaskFrom(clipboardFormat, selectedTask);
                        }

                    }
                }
            }

            return clipboardFormat;
        }

        /// <summary>
        /// A row counts as selected if any of its cells is selected. It is then written across all
        /// the given columns. For example, cells at (3,1), (1,2) and (3,4) give rows 1 and 3, in
        /// that order.
        /// </summary>
        private static StringBuilder CreateHtmlFormat(ViewData viewData, BitMatrix bitMatrix, List<int> columns)
        {
            var indexesRows    = (from cell in bitMatrix.GetSelectedCells() select @cell.row).Distinct();

            var orderedRows    = from row in indexesRows orderby row select row;

            if (Utils.IsScreenTask(viewData))
            {
                 return HtmlTaskBuilder(viewData, columns, orderedRows);
            }

            if (Utils.IsScreenResource(viewData))
            {
                return HtmlResourceBuilder(viewData, columns, orderedRows);
            }

            return new StringBuilder();

        }



        /// <summary>
        /// Same row derivation as CreateHtmlFormat, so the text form and the HTML form list the
        /// same rows in the same order.
        /// </summary>
        private static StringBuilder UnicodeBuilder(ViewData viewData, BitMatrix bitMatrix, List<int> columns)
        {
            var indexesRows    = (from cell in bitMatrix.GetSelectedCells() select @cell.row).Distinct();

            var orderedRows    = from row in indexesRows orderby row select row;

            if (Utils.IsScreenTask(viewData))
            {
                return UnicodeTaskBuilder(viewData, columns, orderedRows);
            }

            if (Utils.IsScreenResource(viewData))
            {
                return UnicodeResourceBuilder(viewData, columns, orderedRows);
            }

            return new StringBuilder();

        }

        /// <summary>
        /// Each kept field is written followed by a tab. After a row, the final character is
        /// removed and a newline appended. Values "A" and "5d" become "A\t5d\t", which ends as
        /// "A\t5d" plus Environment.NewLine. The result therefore ends with a newline, and the
        /// paste parsers skip that final empty line.
        /// </summary>
        private static StringBuilder UnicodeTaskBuilder(ViewData viewData, List<int> columns, IOrderedEnumerable<int> orderedRows)
        {
            var text  = new StringBuilder();

            foreach (var indexRow in orderedRows)
            {
                if (indexRow >= viewData.AllTasks.Count)
                {
                    break;
                }

                var task = viewData.AllTasks[indexRow] as Task;
                if (task != null && !task.IsHidden)
                {
                    for (var j = 0; j < viewData.Table.Columns.Count; j++)
                    {
                        var column    = (Column) viewData.Table.Columns[j];

                        if (columns.Contains(j))
                        {
                            column.getTitle(viewData.mFile);

                            if ((column.Width > 0 && column.FieldType != 23 && column.FieldType != 205))
                            {
                                var value = task.GetTaskFieldText(column.FieldType, HPVTaskViewType.Numbers, viewData.mFile.Lang);
                                text.Append(value);
                                text.Append('\t');
                            }
                        }

                    }
                    if (text.Length > 0)
                    {
                        text.Remove(text.Length - 1, 1);
                        text.Append(Environment.NewLine);
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Mirrors UnicodeTaskBuilder for resources, with the resource column filter and the file's
        /// default date view. Hidden resources are not filtered out.
        /// </summary>
        private static StringBuilder UnicodeResourceBuilder(ViewData viewData, List<int> columns, IOrderedEnumerable<int> orderedRows)
        {
            var text  = new StringBuilder();

            foreach (var indexRow in orderedRows)
            {
                if (indexRow >= viewData.AllResources.Count)
                {
                    break;
                }
                var resource = viewData.AllResources[indexRow] as Resource;
                if (resource != null)
                {
                    for (var j = 0; j < viewData.Table.Columns.Count; j++)
                    {
                        if (columns.Contains(j))
                        {
                            var column    = (Column) viewData.Table.Columns[j];
                            if (column.Width > 0 && column.FieldType != 0 && column.FieldType != 86)
                            {

                                var value = resource.GetResourceFieldText(column.FieldType, viewData.mFile.OptionsViewDate.Default, viewData.mFile.Lang);

                                text.Append(value);
                                text.Append('\t');
                            }
                        }

                    }
                    if (text.Length > 0)
                    {
                        text.Remove(text.Length - 1, 1);
                        text.Append(Environment.NewLine);
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Adds descendants depth-first, each child straight after its parent and before its own
        /// children. These adds skip the UniqueID duplicate check done for selected rows.
        /// </summary>
        private static void AddAllTaskFrom(ClipboardFormat clipboardFormat, Task task)
        {
            foreach (Task t in task.ChildTasks)
            {
                clipboardFormat.Tasks.Add(new ClipboardTask(t));
                AddAllTaskFrom(clipboardFormat, t);
            }
        }

        /// <summary>
        /// Import mode is turned on and one row action is registered with undo, then further
        /// registration is paused, so the whole paste is undone as one step. The flags are
        /// cleared again even if an exception escapes.
        /// </summary>
        public static void Paste(ClipboardData clipboardData, ViewData viewData, BitMatrix bitMatrix, Dictionary<string, Dictionary<int, object>> sharedObjectsDictionary = null)
        {
            // Checked before any flag is set, so an empty selection throws without touching import
            // mode or the undo state.
            if (bitMatrix.GetSelectedCells() == null || bitMatrix.GetSelectedCells().Count == 0)
            {
                throw new SelectionException("At least one cell need to be selected");
            }

            viewData.mFile.ImportIsRunning = true;
            // The registration happens before pausing. Every change made by the paste then falls
            // under this single row action.
            viewData.mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row, null, ClassType.NONE, 65535);
            viewData.mFile.undoManager.IsRegisteringPaused = true;
            try
            {
                // Forces the hidden-task count to be taken fresh for this paste, instead of
                // reusing the count from a previous one.
                _numHiddenRows = - 1;

                // The two screen tests are independent; on a screen that is neither, nothing is
                // pasted but the flags are still set and cleared.
                if (Utils.IsScreenTask(viewData))
                {
                   PasteTasks(clipboardData, viewData, bitMatrix, sharedObjectsDictionary);
                }

                if (Utils.IsScreenResource(viewData))
                {
                   PasteResources(clipboardData, viewData, bitMatrix);
                }
            }
            finally
            {
                viewData.mFile.undoManager.IsRegisteringPaused = false;
                viewData.mFile.ImportIsRunning                 = false;
            }
        }

        /// <summary>
        /// When JSON is present the text is ignored, even if it is also set. The text is used only
        /// when the JSON is null. With both null, nothing happens.
        /// </summary>
        private static void PasteTasks(ClipboardData clipboardData, ViewData viewData, BitMatrix bitMatrix, Dictionary<string, Dictionary<int, object>> sharedObjectsDictionary = null)
        {
            var unicodeText          = clipboardData.UnicodeText;
            var hppFormatJson = clipboardData.ClipboardFormatJson;

            if (hppFormatJson != null)
            {
               PasteTasksFromHppFormat(viewData, bitMatrix, hppFormatJson);
               return;
            }

            if (unicodeText != null)
            {
               PasteTasksFromUnicode(unicodeText, viewData, bitMatrix, sharedObjectsDictionary);
            }
        }

        /// <summary>
        /// Same rule as PasteTasks: JSON first, text only as a fallback.
        /// </summary>
        private static void PasteResources(ClipboardData clipboardData, ViewData viewData, BitMatrix bitMatrix)
        {
            var unicodeText          = clipboardData.UnicodeText;
            var hppFormatJson = clipboardData.ClipboardFormatJson;

            if (hppFormatJson != null)
            {
                PasteResourcesFromHppFormat(viewData, bitMatrix, hppFormatJson);
                return;
            }

            if (unicodeText != null)
            {
                PasteResourcesFromUnicode(unicodeText, viewData, bitMatrix);
            }
        }

        /// <summary>
        /// The anchor is the top selected row, and the leftmost selected column within that row.
        /// Each text line fills the next resource row, starting at the anchor. Each tab-separated
        /// value goes to the next column to the right. Splitting keeps empty entries, so
        /// "A\tB\r\nC\r\n" (with a CRLF newline) gives "A\tB", "C" and a final "", and only that
        /// final empty entry is skipped.
        /// </summary>
        private static void PasteResourcesFromUnicode(String unicode, ViewData viewData, BitMatrix bitMatrix)
        {
            var linesOfClipboard                   = unicode.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            var topRow                             = bitMatrix.GetSelectedCells().Select(cell => cell.row).Min();
            var leftColumnFromTopRow               = bitMatrix.GetSelectedCells().Where(cell => cell.row == topRow).Select(cell => cell.col).Min();
            var currentIndexRowInsideResourcesList = topRow;
            var indexColumn                        = leftColumnFromTopRow;
            var columns                            = viewData.Table.Columns;

            for (var indexLineOfClipboard = 0; indexLineOfClipboard < linesOfClipboard.Length; indexLineOfClipboard++)
            {
                var lineOfClipboard = linesOfClipboard[indexLineOfClipboard];

                if (indexLineOfClipboard == linesOfClipboard.Length - 1 && lineOfClipboard == "")
                {
                        continue;
                }

                if (currentIndexRowInsideResourcesList == -1)
                {
                    break;
                }

                var valuesOfLine      = lineOfClipboard.Split('\t');
                // Passed by ref: the helper advances the row index past the row it returns, so
                // consecutive lines land on consecutive rows.
                var resourceForThisLine  = GetNextResourceAndCreateItIfItIsNecesarry(viewData, ref currentIndexRowInsideResourcesList);
                SetFieldForResource(resourceForThisLine, columns, indexColumn, valuesOfLine);
            }
        }

        /// <summary>
        /// Value i goes to column indexColumn + i. An empty value leaves that field unchanged, and
        /// values beyond the last column are dropped. With indexColumn 2 and values "x", "", "y",
        /// column 2 gets x, column 3 is untouched, and column 4 gets y if it exists.
        /// </summary>
        private static void SetFieldForResource(Resource resourceForThisLine, ValdeTra.Support.Collections.ArrayList columns, int indexColumn, string[] valuesOfLine)
        {
            for (var i = 0; i < valuesOfLine.Length; i++)
            {
                if (valuesOfLine[i] != "")
                {
                    if (i + indexColumn < columns.Count)
                    {
                         resourceForThisLine.SetField(((Column)columns[indexColumn + i]).FieldType, valuesOfLine[i]);
                    }

                }
            }
        }

        /// <summary>
        /// Inserts a new resource at the running index for every clipboard resource, starting at
        /// the top selected row. It reads the resource back from that index and then advances it,
        /// so pasted resources keep their clipboard order. BaseCalendar and Notes are written only
        /// when non-null; the other values are always written.
        /// </summary>
        private static void PasteResourcesFromHppFormat(ViewData viewData, BitMatrix bitMatrix, string hppFormatJson)
        {
            var clipboardFormat                 = ClipboardFormatJsonConvertor.ConvertFromJson(hppFormatJson);
            var topRow                          = bitMatrix.GetSelectedCells().Select(cell => cell.row).Min();
            var indexOfRowInsideResourcesList   = topRow;

            foreach (var clipboadResource in clipboardFormat.Resources)
            {
                viewData.InsertResource(indexOfRowInsideResourcesList);
                var resource = (Resource)viewData.AllResources[indexOfRowInsideResourcesList++];

                resource.SetField(1, clipboadResource.Name);

                if (clipboadResource.BaseCalendar != null)
                {
                    resource.SetField(5, clipboadResource.BaseCalendar);
                }

                resource.SetField(10, clipboadResource.Code);
                resource.SetField(18, clipboadResource.CostPerUse);
                resource.SetField(3, clipboadResource.Group);
                resource.SetField(2, clipboadResource.Initials);

                if (clipboadResource.Notes != null)
                {
                    resource.SetField(28, clipboadResource.Notes);
                }

                resource.SetField(6, clipboadResource.StandardRate);
                resource.SetField(299, clipboadResource.MaterialLabel);
                resource.SetField(300, clipboadResource.Type.ToString());
                resource.SetField(17, clipboadResource.BaselineCost);
                resource.SetField(15, clipboadResource.BaselineWork);

                resource.OvertimeRate = new MPPRate(viewData.mFile, (double)clipboadResource.OvertimeRate);

                resource.Hyperlink                  = clipboadResource.Hyperlink;
                resource.HyperlinkAddress           = clipboadResource.HyperlinkAddress;
                resource.HyperlinkSubAddress        = clipboadResource.HyperlinkSubAddress;

                resource.Workgroup = new MPPWorkgroup(viewData.mFile, clipboadResource.Workgroup);

                resource.BookingType = new MPPBookingType(viewData.mFile, clipboadResource.BookingType);

            }

        }

        /// <summary>
        /// Works in two passes over the clipboard tasks. The first pass inserts a task for every
        /// entry, including IsNull ones, which stay as blank rows. It also records the new task on
        /// the entry, maps the old ID to it, sets the name and adjusts outline levels. The second
        /// pass copies the remaining fields. Predecessors need the old-to-new map for every pasted
        /// task, including ones later in the list, so they can only be rebuilt once the first pass
        /// has finished.
        /// </summary>
        private static void PasteTasksFromHppFormat(ViewData viewData, BitMatrix bitMatrix, string hppFormatJson)
        {
            var clipboardFormat                 = ClipboardFormatJsonConvertor.ConvertFromJson(hppFormatJson);
            var topRow                          = bitMatrix.GetSelectedCells().Select(cell => cell.row).Min();
            var indexOfRowInsideTaskList        = topRow;

            // Int32.MinValue marks "offset not yet taken". The first non-null entry sets the
            // offset and the floor level, and neither is updated afterward.
            var firstTime                       = Int32.MinValue;
            var previousOutlineLevel            = 0;

            var dictOldIdToTasksNewIsToSetPredecessors = new Dictionary<int, Task>();

            foreach (var clipboardTask in clipboardFormat.Tasks)
            {
                var newTask = viewData.InsertTask(indexOfRowInsideTaskList++, viewData.AllTasks.Cast<Task>().ToList());
                clipboardTask.newTask = newTask;

                if (clipboardTask.IsNull) continue;

                //predecessors can have references to other pasted tasks. We need to update the relations

                dictOldIdToTasksNewIsToSetPredecessors[clipboardTask.ID] = newTask;


                if (clipboardTask.Name != null)
                {
                    newTask.SetField(14, clipboardTask.Name, true);
                }

                if (firstTime == Int32.MinValue)
                {
                    firstTime            = clipboardTask.OutlineLevel - newTask.OutlineLevel;
                    previousOutlineLevel = newTask.OutlineLevel;
                }
                else
                {
                    // Example: the first clipboard task has level 3 and is inserted at level 1,
                    // giving an offset of 2 and a floor of 1. A later level 4 becomes 2, level 3
                    // becomes 1, and level 2 gives max(1, 0) = 1. No task lands above the first
                    // pasted one. The first task's own level is left as inserted.
                    var outlineLevel = Math.Max(previousOutlineLevel, clipboardTask.OutlineLevel - firstTime);
                    newTask.SetField(85, outlineLevel.ToString(), true);
                }
            }

            foreach (var clipboardTask in clipboardFormat.Tasks)
            {
                if (clipboardTask.IsNull)continue;

                var newTask = clipboardTask.newTask;

                if (clipboardTask.ConstraintType.HasValue)
                {
                    newTask.SetField(17, new MPPConstraintType(newTask.ParentFile, clipboardTask.ConstraintType.Value).Type.ToString(), true);
                }

                if (clipboardTask.ConstraintDate.HasValue)
                {
                    newTask.SetField(18, clipboardTask.ConstraintDate.Value.ToString("o"), true);
                }

                if (clipboardTask.Notes != null)
                {
                    newTask.SetField(94, clipboardTask.Notes, true);
                }

                // Relations whose task ID matches a pasted clipboard ID are redirected to the
                // matching new task. All other relations are kept as the list resolved them. The
                // list is then written back as text.
                var predecessors = new MPPRelationList(newTask.ParentFile, clipboardTask.Predecessors);
                foreach (MPPRelation mppRelation in predecessors)
                {
                    //relations with predecessors inside tasks pasted
                    if (dictOldIdToTasksNewIsToSetPredecessors.ContainsKey(mppRelation.RelTask.ID))
                    {
                        mppRelation.RelTask = dictOldIdToTasksNewIsToSetPredecessors[mppRelation.RelTask.ID];
                    }
                }
                var predecessorsValue = predecessors.ToString();

                newTask.SetField(47, predecessorsValue, true);

                if (clipboardTask.FixedCost.HasValue)
                {
                    newTask.SetField(8, clipboardTask.FixedCost.Value.ToString(), true);
                }


                newTask.SetField(82, new MPPBool(newTask.ParentFile, clipboardTask.RollUp).Bool.ToString(), true);
                newTask.SetField(109, new MPPBool(newTask.ParentFile, clipboardTask.HideBar).Bool.ToString(), true);
                newTask.SetField(113, clipboardTask.ResourceGroup, true);

                if (clipboardTask.Calendar != null)
                {
                    newTask.SetField(402, clipboardTask.Calendar, true);
                }

                if (clipboardTask.Hyperlink != null)
                {
                    newTask.SetField(217, clipboardTask.Hyperlink, true);
                }

                if (clipboardTask.HyperlinkAddress != null)
                {
                    newTask.SetField(218, clipboardTask.HyperlinkAddress, true);
                }

                if (clipboardTask.HyperlinkSubAddress != null)
                {
                    newTask.SetField(219, clipboardTask.HyperlinkSubAddress, true);
                }





                if (clipboardTask.BaselineCost.HasValue)
                {
                    newTask.SetField(6, clipboardTask.BaselineCost.Value.ToString(), true);
                }

                if (clipboardTask.BaselineDuration != null)
                {
                    newTask.SetField(27, clipboardTask.BaselineDuration.GetMPPDuration(newTask.ParentFile).ToString(), true);
                }

                if (clipboardTask.BaselineWork != null)
                {
                    newTask.SetField(1, clipboardTask.BaselineWork.GetMPPWork(newTask.ParentFile).ToString(), true);
                }

                if (clipboardTask.BaselineStart.HasValue)
                {
                    newTask.SetField(43, clipboardTask.BaselineStart.Value.ToString("o"), true);
                }

                if (clipboardTask.BaselineFinish.HasValue)
                {
                    newTask.SetField(44, clipboardTask.BaselineFinish.Value.ToString("o"), true);
                }



                if (clipboardTask.Type.HasValue)
                {
                    newTask.SetField(128, new MPPTaskType(newTask.ParentFile, clipboardTask.Type.Value).ToString(), true);
                }

                newTask.SetField(24, new MPPBool(newTask.ParentFile, clipboardTask.Milestone).Bool.ToString(), true);

                newTask.SetSplitsArray(clipboardTask.Splits);

                if (clipboardTask.ResourceNames.Length > 0)
                {
                    newTask.SetField(49, clipboardTask.ResourceNames, true);
                }

                if (clipboardTask.Duration != null)
                {
                    newTask.SetField(29, clipboardTask.Duration.GetMPPDuration(newTask.ParentFile).ToString(), true);
                }

                if (clipboardTask.Work != null)
                {
                    newTask.SetField(0, clipboardTask.Work.GetMPPWork(newTask.ParentFile).ToString(), true);
                }

                newTask.SetField(32, clipboardTask.PercentComplete, true);
                newTask.SetField(16, clipboardTask.WBS, true);
                newTask.Priority = clipboardTask.Priority;
                // A null Recurring becomes false. A null StatusType becomes NONE, and a null Mode
                // takes the file's default task mode.
                newTask.Recurring = new MPPBool(viewData.mFile, clipboardTask.Recurring.HasValue && clipboardTask.Recurring.Value);
                newTask.RecurringTask = clipboardTask.RecurringTask;
                newTask.ResourceGroup = new MPPTextList(clipboardTask.ResourceGroup);
                newTask.Status = new MPPStatus(viewData.mFile)
                    {
                        StatusType = !clipboardTask.StatusType.HasValue ? MPPStatusTypeEnum.NONE : clipboardTask.StatusType.Value
                    };

                newTask.TaskMode = new MPPTaskMode(viewData.mFile,
                    !clipboardTask.Mode.HasValue ? newTask.ParentFile.DefaultSettings.DefaultTaskMode : clipboardTask.Mode.Value);

                // When bar styles are present, the task's Gantt chart style entry is replaced with
                // a fresh Format. It gets the copied bar styles and text styles. The HasBarStyles
                // and HasTextStyles flags are true only when something was copied.
                if (clipboardTask.BarStyleGanttChartExs != null)
                {
                    newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]        = new Format();
                    ((Format) newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]).BarStyles    = new ArrayList(clipboardTask.BarStyleGanttChartExs);
                    ((Format) newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]).HasBarStyles = clipboardTask.BarStyleGanttChartExs.Count > 0;

                    ((Format) newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]).TextStyles = new Hashtable();
                    foreach (var textStyleEx in clipboardTask.TextStyleExs)
                    {
                        ((Format)newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]).TextStyles[textStyleEx.Key] = textStyleEx.Value;
                    }

                    ((Format) newTask.Styles[newTask.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]]).HasTextStyles = clipboardTask.TextStyleExs.Count > 0;
                }

                newTask.ManualDurationText = clipboardTask.ManualDuration;
                newTask.ManualStartText    = clipboardTask.ManualStart;
                newTask.ManualFinishText   = clipboardTask.ManualFinish;

                // Start and finish dates are applied only to manually scheduled tasks. Each date
                // is written to both the early and the actual field.
                if (clipboardTask.Mode == MPPTaskModeEnum.MANUALLY_SCHEDULED)
                {
                    if (clipboardTask.Start.HasValue)
                    {
                        newTask.EarlyStart.Date = newTask.Start.Date = clipboardTask.Start.Value;
                    }

                    if (clipboardTask.Finish.HasValue)
                    {
                        newTask.EarlyFinish.Date = newTask.Finish.Date = clipboardTask.Finish.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same anchoring and line handling as PasteResourcesFromUnicode. Hidden tasks are skipped
        /// when choosing target rows, and each value may be swapped for a shared object via
        /// sharedObjectsDictionary.
        /// </summary>
        private static void PasteTasksFromUnicode(String unicodeText, ViewData viewData, BitMatrix bitMatrix, Dictionary<string, Dictionary<int, object>> sharedObjectsDictionary = null)
        {
            var linesOfClipboard                   = unicodeText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            var topRow                             = bitMatrix.GetSelectedCells().Select(cell => cell.row).Min();
            var leftColumnFromTopRow               = bitMatrix.GetSelectedCells().Where(cell => cell.row == topRow).Select(cell => cell.col).Min();
            var currentIndexRowInsideRowList       = topRow;
            var indexColumn                        = leftColumnFromTopRow;
            var columns                            = viewData.Table.Columns;

            for (var indexLineOfClipboard = 0; indexLineOfClipboard < linesOfClipboard.Length; indexLineOfClipboard++)
            {
                var lineOfClipboard = linesOfClipboard[indexLineOfClipboard];

                if (indexLineOfClipboard == linesOfClipboard.Length - 1 && lineOfClipboard == "")
                {
                    continue;
                }

                if (currentIndexRowInsideRowList == -1)
                {
                    break;
                }

                var valuesOfLine      = lineOfClipboard.Split('\t');
                var taskForThisLine   = GetNextTaskAndCreateItIfItIsNecesarry(viewData, ref currentIndexRowInsideRowList);
                SetFieldsForTask(taskForThisLine, columns, indexColumn, valuesOfLine, sharedObjectsDictionary);
            }
        }

        /// <summary>
        /// Counts hidden tasks over the whole AllTasks list, not just the rows below the paste
        /// point.
        /// </summary>
        private static int NumberOfHiddenTasks(ViewData viewData)
        {
            return viewData.AllTasks.Cast<Task>().Count(task => task.IsHidden);
        }

        /// <summary>
        /// Returns the first visible task at or after indexCurrentRow. It leaves indexCurrentRow
        /// just past that row, so hidden rows are stepped over and not overwritten. When the list
        /// runs out, a task is inserted instead.
        /// </summary>
        private static Task GetNextTaskAndCreateItIfItIsNecesarry(ViewData viewData, ref int indexCurrentRow)
        {
            Task taskForThisLine = null;
            if (viewData.AllTasks.Count > indexCurrentRow)
            {
                taskForThisLine = (Task) viewData.AllTasks[indexCurrentRow++];
                while (taskForThisLine != null && taskForThisLine.IsHidden)
                {
                    if (viewData.AllTasks.Count > indexCurrentRow)
                    {
                        taskForThisLine = (Task) viewData.AllTasks[indexCurrentRow++];
                    }
                    else
                    {
                        taskForThisLine = null;
                    }
                }
            }

            if (taskForThisLine == null)
            {
                if (_numHiddenRows == -1)
                {
                    _numHiddenRows = NumberOfHiddenTasks(viewData);
                }
                // The insert position is the current row minus the hidden-task count taken once
                // per paste. The new task is then read back at the current row. Example: 10 tasks
                // with 2 hidden and index 10 call InsertTask(8), read AllTasks[10], and leave the
                // index at 11.
                viewData.InsertTask(indexCurrentRow - _numHiddenRows);
                taskForThisLine = (Task) viewData.AllTasks[indexCurrentRow++];
            }
            return taskForThisLine;
        }

        /// <summary>
        /// Unlike the task version, hidden resources are not skipped. A new resource is inserted
        /// only when the index is past the end, or when the entry there is not a Resource.
        /// </summary>
        private static Resource GetNextResourceAndCreateItIfItIsNecesarry(ViewData viewData, ref int indexCurrentRow)
        {
            Resource resourceForThisLine = null;
            if (viewData.AllResources.Count > indexCurrentRow)
            {
                resourceForThisLine = (Resource) viewData.AllResources[indexCurrentRow++];
            }

            if (resourceForThisLine == null)
            {
                viewData.InsertResource(indexCurrentRow);
                resourceForThisLine = (Resource)viewData.AllResources[indexCurrentRow++];
            }
            return resourceForThisLine;
        }

        /// <summary>
        /// Uses the same column mapping and empty-value rule as SetFieldForResource, with two extra
        /// steps before writing. For the predecessor field, the text is first passed through
        /// GetCorrectPredecessorValue. If that throws, the raw text is kept.
        /// </summary>
        private static void SetFieldsForTask(Task taskForThisLine, ValdeTra.Support.Collections.ArrayList columns, int indexColumn, string[] valuesOfLine, Dictionary<string, Dictionary<int, object>> sharedObjectsDictionary = null)
        {
            for (var i = 0; i < valuesOfLine.Length; i++)
            {
                if (valuesOfLine[i] != "")
                {
                    if (i + indexColumn < columns.Count)
                    {
                        var value = valuesOfLine[i];
                        try
                        {
                            if (((Column) columns[indexColumn + i]).FieldType == 47)
                            {
                                value = ValdeTra.Mpp.FieldValuesCorrector.GetCorrectPredecessorValue(value);
                            }
                        } catch (Exception){ }
                        
                        var fieldType = ((Column) columns[indexColumn + i]).FieldType;
                        // The lookup is keyed first by the (possibly corrected) cell text, then by
                        // field type. The stored object replaces the text only when it and its
                        // converted form are non-null; otherwise the text is written as is.
                        if (sharedObjectsDictionary != null && sharedObjectsDictionary.ContainsKey(value) && sharedObjectsDictionary[value].ContainsKey(fieldType))
                        {
                            var shared = sharedObjectsDictionary[value][fieldType];
                            if (shared != null)
                            {
                                var mppObject = SharedMPPFieldUtils.GetMPPObject(taskForThisLine.ParentFile, shared, fieldType);
                                
                                if (mppObject != null)
                                {
                                    value = mppObject.ToString();
                                }

                            }
                        }
                        taskForThisLine.SetField(((Column) columns[indexColumn + i]).FieldType, value, true);
                    }
                }
            }
        }
    }
}
