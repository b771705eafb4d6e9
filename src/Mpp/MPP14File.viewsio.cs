/*
 * Reads the view and table definitions of a project file into the MPPFile. processViews walks the
 * CV_iew storage and builds a ViewData for each item whose meta flags mark it in use and whose
 * name is not empty. It splits the view's Var2Data block with ReadViewRecords, and
 * processViewBlock hands each keyed record to the print, sort, format, text-style, bar-style and
 * progress-line readers. processTables then reads the CTable storage, adds each table to the file
 * and gives every view the table its TableName names, so it has to run after processViews. Fonts
 * come from file.MPPFonts, and tasks and resources are found by unique ID, so per-item style
 * entries whose item is not yet in the file are skipped.
 */
using System;
using System.Collections.Generic;

using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    internal partial class MPP14File
    {
        /// <summary>
        /// The record keys of a view block, as ViewData.SetVarField writes them, and the key of
        /// the filter name, which only the template holds.
        /// </summary>
        private const int VIEW_SPLIT_AND_SORT = 574619655;
        /// <summary>
        /// processViewBlock looks each of these keys up in the dictionary ReadViewRecords builds; a
        /// key the block lacks leaves that part of the view at its defaults.
        /// </summary>
        private const int VIEW_FORMAT_STYLES_AND_LAYOUT = 574619656;
        private const int VIEW_PRINT_SETTINGS = 574619657;
        private const int VIEW_TABLE = 574619658;
        private const int VIEW_FILTER = 574619659;
        private const int VIEW_TEXT_STYLES_EX = 574619660;
        private const int VIEW_BAR_STYLES_EX = 574619661;
        private const int VIEW_PROGRESS_LINES = 574619671;
        private const int VIEW_GROUP = 574619672;

        /// <summary>
        /// Reads the views of "   214/CV_iew". FixedMeta has 10-byte items (flags at 8: 23, or 31
        /// when the view is shown in the menu); FixedData one 230-byte record per view: ID short
        /// at 0, name at 4, 108 the items type (ClassType), 109 the screen type, 136 the English
        /// name. Var2Data holds per view ID the block ViewData.SetData rewrites (type 6), the
        /// header and footer texts of a Gantt chart (type 20) and the timeline XML (type 47).
        /// </summary>
        internal void processViews(MPPFile file, DirectoryEntry dir214)
        {
            DirectoryEntry dir = (DirectoryEntry)dir214.getEntry("CV_iew");
            FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), 10);
            // 238 - 8 is the 230-byte view record the summary describes; record i is read together
            // with FixedMeta item i.
            FixedData fixedData = new FixedData(238 - 8, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
            // ASSIGNMENT_START (12) doubles as the VarMeta item size here, as in the task and
            // assignment storages.
            VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")), ASSIGNMENT_START);
            Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));

            for (int i = 0; i < fixedData.ItemCount; i++)
            {
                byte[] data = fixedData.getByteArrayValue(i);
                byte[] meta = fixedMeta.getByteArrayValue(i);
                string name = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, 4, 104));
                // All of bits 1, 2, 4 and 16 must be set: flags 23 and 31 pass, while 7 (no 16) or
                // 22 (no 1) skip the item. An empty name, even with RemoveAmp already applied,
                // also skips it.
                if (meta == null || (meta[8] & 23) != 23 || name == "")
                {
                    continue;
                }

                ViewData view = new ViewData();
                view.mFile = file;
                view.ID = MPPUtility.getShort(data, 0);
                // Bit 8 is the only difference between 23 and 31, so a view with flags 23 gets
                // false and one with 31 gets true.
                view.ShowInMenu = (meta[8] & 31) == 31;
                view.ItemsType = (ClassType)data[108];
                view.ScreenType = (ScreenTypes)data[109];
                // The English name fills the 94 bytes from 136 to the record's end at 230.
                view.EnglishName = MPPUtility.getUnicodeString(data, 136, 94);
                // The name shown is the one of the file's language when it knows the view.
                string displayName = file.Lang != null ? file.Lang.GetViewDisplayName(view.EnglishName) : "";
                view.Name = displayName != "" ? displayName : name;

                if (view.ScreenType == ScreenTypes.TEAM_PLANNER)
                {
                    // Nothing stores the team planner's layout; ViewData.SetRel fills it in.
                    view.TPLayout = new TPLayout();
                }
                // Both Var2Data lookups use the view ID as the item key; a view without a
                // DATA_VIEW block keeps its defaults for everything processViewBlock reads.
                byte[] block = varData.getArray(view.ID, ViewData.DATA_VIEW);
                if (block != null)
                {
                    processViewBlock(file, view, ReadViewRecords(block));
                }
                byte[] rtf = varData.getArray(view.ID, ViewData.DATA_RTF);
                // The first 36 bytes are the nine 4-byte lengths ReadViewRtf reads, so a shorter
                // block is ignored.
                if (rtf != null && rtf.Length >= 36)
                {
                    ReadViewRtf(view, rtf);
                }
                // Views are keyed by their shown name, so a later view with the same name replaces
                // the earlier one.
                file.Views[view.Name] = view;
            }
        }

        /// <summary>
        /// The records of a view block: a 16-byte header, then records of a 12-byte head (size,
        /// key, 1) and the payload, padded to an even size.
        /// </summary>
        private Dictionary<int, byte[]> ReadViewRecords(byte[] block)
        {
            Dictionary<int, byte[]> records = new Dictionary<int, byte[]>();
            // The records start after the block's 16-byte header.
            int pos = 16;
            while (pos + 12 <= block.Length)
            {
                int size = MPPUtility.getInt(block, pos);
                int key = MPPUtility.getInt(block, pos + 4);
                // A negative size, or one that runs past the block, ends parsing; the records
                // already read are kept.
                if (size < 0 || pos + 12 + size > block.Length)
                {
                    break;
                }
                byte[] item = new byte[size];
                Array.Copy(block, pos + 12, item, 0, size);
                // When a key repeats, the first record with that key is kept and later ones are
                // dropped.
                if (!records.ContainsKey(key))
                {
                    records.Add(key, item);
                }
                // Odd sizes are padded by one byte: at pos 16 a 5-byte record ends at 16 + 12 + 5
                // = 33, and the next head starts at 34.
                pos += 12 + size + (size % 2);
            }
            return records;
        }

        private void processViewBlock(MPPFile file, ViewData view, Dictionary<int, byte[]> records)
        {
            bool isGantt = view.ScreenType == ScreenTypes.GANTT_CHART;
            byte[] data;
            // 966 bytes are needed because the paper size short sits at 964.
            if (records.TryGetValue(VIEW_PRINT_SETTINGS, out data) && data.Length >= 966)
            {
                view.LegendType = (LegendType)data[24];
                view.BordersAroundEveryPage = data[25] == 1;
                // These two flags are stored inverted: byte 0 means landscape and
                // scaled-to-adjust, any other value means neither.
                view.IsLandscape = data[26] == 0;
                view.IsScaledToAdjust = data[27] == 0;
                view.PrintAllSheetColumns = data[28] == 1;
                view.PrintFirstColumns = data[29] == 1;
                view.PrintBlankPages = data[30] == 1;
                view.PrintNotes = data[31] == 1;
                view.PrintFirstXColumns = data[32];
                view.FitToXPagesWide = MPPUtility.getShort(data, 34);
                view.FitByYTall = MPPUtility.getShort(data, 36);
                view.AdjustTo = MPPUtility.getInt(data, 38);
                view.PaperSizeRawKind = (short)MPPUtility.getShort(data, 964);
            }
            // 26 bytes cover all three sort criteria starting at offset 6; the last criterion's
            // field ends at 24 and its ascending byte sits at 24.
            if (records.TryGetValue(VIEW_SPLIT_AND_SORT, out data) && data.Length >= 26)
            {
                ReadViewSort(view, data, 6);
                if (isGantt && data.Length >= 37)
                {
                    // The split position is a short at 35, so only Gantt records of at least 37
                    // bytes carry it.
                    view.Split = MPPUtility.getShort(data, 35);
                }
            }
            if (records.TryGetValue(VIEW_FORMAT_STYLES_AND_LAYOUT, out data))
            {
                ReadViewFormat(file, view, data);
            }
            if (records.TryGetValue(VIEW_TABLE, out data))
            {
                // Only the table name is kept here; processTables resolves it to a Table later.
                view.TableName = MPPUtility.getUnicodeString(data, 0);
            }
            if (records.TryGetValue(VIEW_FILTER, out data))
            {
                // The filter and group names go through RemoveAmp; the table name is kept as
                // stored so processTables can match it.
                view.FilterName = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, 0));
            }
            if (records.TryGetValue(VIEW_GROUP, out data))
            {
                view.GroupName = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, 0));
            }
            if (records.TryGetValue(VIEW_TEXT_STYLES_EX, out data))
            {
                ReadViewTextStylesEx(file, view, data);
            }
            // Bar style and progress line records are read for Gantt charts only; other screen
            // types ignore them.
            if (isGantt && records.TryGetValue(VIEW_BAR_STYLES_EX, out data))
            {
                ReadViewBarStylesEx(file, view, data);
            }
            // 144 bytes is the fixed part of the progress line record, ahead of its date list.
            if (isGantt && records.TryGetValue(VIEW_PROGRESS_LINES, out data) && data.Length >= 144)
            {
                view.ProgressLines = ReadProgressLines(file, data);
            }
        }

        /// <summary>
        /// Three criteria of 6 bytes from offset + 2: the field (1285, 1286, 1287 for task
        /// start, finish, duration), 65535 when the criterion is unused, then the ascending byte.
        /// </summary>
        private void ReadViewSort(ViewData view, byte[] data, int offset)
        {
            int[] fields = new int[3];
            bool[] ascending = new bool[3];
            for (int i = 0; i < 3; i++)
            {
                // Each criterion takes 6 bytes: field short at offset + 2, marker short at offset
                // + 4, ascending byte at offset + 6.
                int field = MPPUtility.getShort(data, offset + 2 + i * 6);
                // When the marker short equals ViewData.DATA_DRAWING, that marker is stored in
                // place of the field. Otherwise a task view's 1286 becomes 36, while a resource
                // view keeps 1286.
                fields[i] = MPPUtility.getShort(data, offset + 4 + i * 6) == ViewData.DATA_DRAWING ? ViewData.DATA_DRAWING : ViewSwitchScheduled(view, field);
                // Any byte other than exactly 1 reads as descending.
                ascending[i] = data[offset + 6 + i * 6] == 1;
            }
            view.Sort_Criteria_1 = fields[0];
            view.Sort_Criteria_1_Ascending = ascending[0];
            view.Sort_Criteria_2 = fields[1];
            view.Sort_Criteria_2_Ascending = ascending[1];
            view.Sort_Criteria_3 = fields[2];
            view.Sort_Criteria_3_Ascending = ascending[2];
        }

        /// <summary>
        /// Undoes ViewData.SwitchScheduled, which renumbers start, finish and duration of task
        /// views only.
        /// </summary>
        private int ViewSwitchScheduled(ViewData view, int field)
        {
            // Only task views are renumbered, so in a resource view 1285 stays 1285.
            return view.ItemsType == ClassType.TASK ? SwitchScheduled(field) : field;
        }

        /// <summary>
        /// Undoes ViewData.SwitchScheduledBar: 1283 and 1284 are start and finish.
        /// </summary>
        private static int ViewSwitchScheduledBar(int field)
        {
            // Unlike SwitchScheduled this maps no duration and does not depend on the view's item
            // type: 1283 gives 35, 1284 gives 36.
            return field == 1283 ? 35 : (field == 1284 ? 36 : field);
        }

        /// <summary>
        /// The text styles are 32-byte slots from offset 26: 19 in a Gantt chart, whose record
        /// goes on with the timescale, gridlines, layout and bar styles; in other views as many as
        /// the record holds.
        /// </summary>
        private void ReadViewFormat(MPPFile file, ViewData view, byte[] data)
        {
            bool isGantt = view.ScreenType == ScreenTypes.GANTT_CHART;
            // A non-Gantt record of 90 bytes holds (90 - 26) / 32 = 2 slots; one shorter than 26
            // bytes gives 0 through Math.Max.
            int count = isGantt ? 19 : Math.Max(0, (data.Length - 26) / 32);
            // The Gantt reads reach offsets past 41300 (timescale top tier), so a shorter Gantt
            // record is skipped whole and TextStyles is left unset.
            if (isGantt && data.Length < 41352)
            {
                return;
            }
            view.TextStyles = new TextStyle[count];
            for (int i = 0; i < count; i++)
            {
                int offset = 26 + i * 32;
                TextStyle style = new TextStyle();
                SetFont(file, data[offset], out style.FontName, out style.FontSize);
                // Bits 1, 2, 4 and 8 of the flags byte are bold, italic, underline and strike;
                // ReadViewTextStylesEx decodes its flags the same way.
                int flags = data[offset + 3];
                style.Bold = (flags & 1) != 0;
                style.Italic = (flags & 2) != 0;
                style.Underline = (flags & 4) != 0;
                style.Strike = (flags & 8) != 0;
                style.color = MPPUtility.getInt(data, offset + 4);
                style.backColor = MPPUtility.getInt(data, offset + 16);
                style.backPattern = data[offset + 28];
                view.TextStyles[i] = style;
            }
            if (!isGantt)
            {
                return;
            }

            Timescale timescale = new Timescale();
            // The top tier's units, count and label lie near the end of the record, far from the
            // middle and bottom tier bytes around 1152.
            timescale.TopTier.Units = (UnitsTypes)data[41311];
            timescale.MiddleTier.Units = (UnitsTypes)data[1152];
            timescale.BottomTier.Units = (UnitsTypes)data[1154];
            timescale.TopTier.Count = data[41313];
            timescale.MiddleTier.Count = data[1156];
            timescale.BottomTier.Count = data[1158];
            timescale.TopTier.Label = data[41315];
            timescale.MiddleTier.Label = data[1160];
            timescale.BottomTier.Label = data[1162];
            timescale.Show = data[41255];
            timescale.Color = MPPUtility.getInt(data, 2223);
            timescale.Size = MPPUtility.getShort(data, 1180);
            // The calendar name fills the bytes from 1422 up to the colour int at 2223, that is
            // 801 bytes.
            timescale.CalendarName = MPPUtility.getUnicodeString(data, 1422, 2223 - 1422);
            // The week start and the fiscal year come from the project header, not from the view
            // record.
            timescale.WeekStart = file.ProjectHeader.WeekStartDay;
            timescale.YearStart = file.ProjectHeader.FiscalYear;
            view.Timescale = timescale;

            view.BarStyles = new ArrayList();
            // The count byte at 2243 is capped by the record's length: style i needs 2255 + (i +
            // 1) * 195 bytes, so 3 styles need 2840.
            int barStyles = data[2243];
            for (int i = 0; i < barStyles && 2255 + (i + 1) * 195 <= data.Length; i++)
            {
                int o = 2255 + i * 195;
                // Start and end shape bytes pack the shape and its type as type * 25 + shape, so a
                // byte of 53 gives shape 3 and type 2.
                BarStyleGanttChart style = new BarStyleGanttChart(data[o + 15] % 25, data[o + 15] / 25, MPPUtility.getInt(data, o + 16),
                    data[o], data[o + 1], MPPUtility.getInt(data, o + 2),
                    data[o + 28] % 25, data[o + 28] / 25, MPPUtility.getInt(data, o + 29),
                    ReadBarText(view, data, o + 67), ReadBarText(view, data, o + 71), ReadBarText(view, data, o + 75),
                    ReadBarText(view, data, o + 79), ReadBarText(view, data, o + 83),
                    MPPUtility.getUnicodeString(data, o + 91, 104),
                    MPPUtility.getLong(data, o + 49), MPPUtility.getLong(data, o + 57),
                    ViewSwitchScheduledBar(MPPUtility.getShort(data, o + 41)), ViewSwitchScheduledBar(MPPUtility.getShort(data, o + 45)),
                    data[o + 65], false);
                style.Bar_Type = MPPUtility.getShort(data, o + 89);
                view.BarStyles.Add(style);
            }

            GanttLayout layout = new GanttLayout();
            layout.LinkType = (LinkTypeEnum)data[2236];
            layout.ShowDrawings = data[2237] == 1;
            layout.RoundBars = data[2239] == 1;
            layout.ShowSplit = data[2241] == 1;
            // The height byte indexes ViewData.BarHeightList; an index past its end falls back to
            // 12.
            layout.BarHeight = data[2244] < ViewData.BarHeightList.Length ? ViewData.BarHeightList[data[2244]] : 12;
            layout.DateFormatType = data[2247];
            layout.AllwaysRollup = data[2251] == 1;
            layout.HideRollup = data[2253] == 1;
            view.GLayout = layout;

            Gridlines gridlines = new Gridlines();
            // Each call names the type byte and colour int offsets; only the rows and sheet
            // columns pass true and so also read the every-n-th line settings.
            gridlines.GanttRows = ReadGridline(data, 860, 847, true);
            gridlines.BarRows = ReadGridline(data, 890, 877, false);
            gridlines.MiddleTierColumn = ReadGridline(data, 800, 787, false);
            gridlines.BottomTierColumn = ReadGridline(data, 830, 817, false);
            gridlines.CurrentDate = ReadGridline(data, 920, 907, false);
            gridlines.SheetRows = ReadGridline(data, 680, 667, true);
            gridlines.SheetColumns = ReadGridline(data, 710, 697, true);
            gridlines.TitleVertical = ReadGridline(data, 740, 727, false);
            gridlines.TitleHorizontal = ReadGridline(data, 770, 757, false);
            gridlines.PageBreaks = ReadGridline(data, 950, 937, false);
            gridlines.ProjectStart = ReadGridline(data, 980, 967, false);
            gridlines.ProjectFinish = ReadGridline(data, 1010, 997, false);
            gridlines.StatusDate = ReadGridline(data, 1040, 1027, false);
            gridlines.TopTierColumn = ReadGridline(data, 1070, 1057, false);
            view.GGridlines = gridlines;
        }

        /// <summary>
        /// The type byte, the colour int and, for rows and columns, the every-n-th line's
        /// interval and type bytes and colour int right after the type.
        /// </summary>
        private static GridlinesDetails ReadGridline(byte[] data, int type, int color, bool hasInterval)
        {
            GridlinesDetails details = new GridlinesDetails();
            // With hasInterval, the interval and its type follow the type byte and its colour
            // takes the next 4 bytes: for Gantt rows, type 860 gives interval 861, type 862 and
            // colour 863 to 866.
            details.Type = data[type];
            details.Color = MPPUtility.getInt(data, color);
            if (hasInterval)
            {
                details.SInterval = data[type + 1];
                details.SType = data[type + 2];
                details.SColor = MPPUtility.getInt(data, type + 3);
            }
            return details;
        }

        /// <summary>
        /// A bar text field: the field short, then 2880 or 65535 (none).
        /// </summary>
        private int ReadBarText(ViewData view, byte[] data, int offset)
        {
            // The same marker test as in ReadViewSort, on the short 2 bytes after the field.
            return MPPUtility.getShort(data, offset + 2) == ViewData.DATA_DRAWING ? ViewData.DATA_DRAWING : ViewSwitchScheduled(view, MPPUtility.getShort(data, offset));
        }

        /// <summary>
        /// The name and size of font id, or of font 0 when the file has no such font.
        /// </summary>
        private static void SetFont(MPPFile file, int id, out string name, out float size)
        {
            name = null;
            size = 0;
            // An unknown font id falls back to font 0. If font 0 is missing too, or the file has
            // no font table, the name stays null and the size 0.
            if (file.MPPFonts != null && !file.MPPFonts.ContainsKey(id))
            {
                id = 0;
            }
            if (file.MPPFonts != null && file.MPPFonts.ContainsKey(id))
            {
                MPPFont font = (MPPFont)file.MPPFonts[id];
                name = font.Name;
                size = font.Size;
            }
        }

        /// <summary>
        /// The view's own format of an item, created when the item has none yet.
        /// </summary>
        private static Format GetFormat(Hashtable styles, string viewName)
        {
            // The Hashtable indexer gives null for a missing key, so the first call for a view
            // creates the Format and later calls share it.
            Format format = (Format)styles[viewName];
            if (format == null)
            {
                format = new Format();
                styles[viewName] = format;
            }
            return format;
        }

        /// <summary>
        /// 44-byte entries: the item's unique ID at 0, the field at 4 (65535 for the whole row),
        /// font at 8, style bits at 11, colour at 12, back colour at 24, pattern at 36.
        /// </summary>
        private void ReadViewTextStylesEx(MPPFile file, ViewData view, byte[] data)
        {
            // A trailing part shorter than 44 bytes is ignored.
            for (int o = 0; o + 44 <= data.Length; o += 44)
            {
                int id = MPPUtility.getShort(data, o);
                int field = ViewSwitchScheduled(view, MPPUtility.getShort(data, o + 4));
                Hashtable styles = null;
                // Task views look the ID up among tasks; any other item type looks it up among
                // resources.
                if (view.ItemsType == ClassType.TASK)
                {
                    Task task = file.getTaskByUniqueID(id);
                    if (task != null)
                    {
                        styles = task.Styles ?? (task.Styles = new Hashtable());
                    }
                }
                else
                {
                    Resource resource = file.getResourceByUniqueID(id);
                    if (resource != null)
                    {
                        styles = resource.Styles ?? (resource.Styles = new Hashtable());
                    }
                }
                // An entry whose ID matches no loaded task or resource is dropped.
                if (styles == null)
                {
                    continue;
                }
                TextStyleEx style = new TextStyleEx();
                SetFont(file, data[o + 8], out style.FontName, out style.FontSize);
                int flags = data[o + 11];
                style.Bold = (flags & 1) != 0;
                style.Italic = (flags & 2) != 0;
                style.Underline = (flags & 4) != 0;
                style.Strike = (flags & 8) != 0;
                style.color = MPPUtility.getInt(data, o + 12);
                style.backColor = MPPUtility.getInt(data, o + 24);
                style.backPattern = data[o + 36];
                // The field, renumbered for task views, decides which part of the item's format
                // the style goes to.
                GetFormat(styles, view.Name).SetTextStyle(style, field);
            }
        }

        /// <summary>
        /// 71-byte entries: the task's unique ID at 0, the bar type at 4, the shapes and colours
        /// from 6 and the bar texts from 49.
        /// </summary>
        private void ReadViewBarStylesEx(MPPFile file, ViewData view, byte[] data)
        {
            // Entries are 71 bytes, and only tasks can carry them; an unknown task ID skips the
            // entry.
            for (int o = 0; o + 71 <= data.Length; o += 71)
            {
                Task task = file.getTaskByUniqueID(MPPUtility.getShort(data, o));
                if (task == null)
                {
                    continue;
                }
                BarStyleGanttChartEx style = new BarStyleGanttChartEx();
                style.Bar_Type = MPPUtility.getShort(data, o + 4);
                style.Middle_Shape = data[o + 6];
                style.Middle_Pattern = data[o + 7];
                style.Middle_Color = MPPUtility.getInt(data, o + 8);
                // The same type * 25 + shape packing as the view-wide bar styles in
                // ReadViewFormat.
                style.Start_Shape = data[o + 20] % 25;
                style.Start_Type = data[o + 20] / 25;
                style.Start_Color = MPPUtility.getInt(data, o + 21);
                style.End_Shape = data[o + 33] % 25;
                style.End_Type = data[o + 33] / 25;
                style.End_Color = MPPUtility.getInt(data, o + 34);
                style.Bar_Left = ReadBarText(view, data, o + 49);
                style.Bar_Right = ReadBarText(view, data, o + 53);
                style.Bar_Top = ReadBarText(view, data, o + 57);
                style.Bar_Bottom = ReadBarText(view, data, o + 61);
                style.Bar_Inside = ReadBarText(view, data, o + 65);
                // The task's style table and its per-view Format are created on first use;
                // HasBarStyles marks that the Format now has its own bars.
                Format format = GetFormat(task.Styles ?? (task.Styles = new Hashtable()), view.Name);
                format.BarStyles.Add(style);
                format.HasBarStyles = true;
            }
        }

        /// <summary>
        /// The progress line record as ViewData.SetVarField writes it (144 bytes, then the dates).
        /// </summary>
        private ProgressLines ReadProgressLines(MPPFile file, byte[] data)
        {
            ProgressLines lines = new ProgressLines();
            lines.ProgressLinesAlwaysDisplayCurrent.Status = data[0x0] == 1;
            lines.ProgressLinesAlwaysDisplayCurrent.Value = data[0x2];
            ProgressLinesRecurringIntervals interval = lines.ProgressLinesRecurringInterval;
            interval.Status = data[0x4] == 1;
            interval.Value = data[0x6];
            interval.IntervalDaily.Every = data[0x8];
            interval.IntervalDaily.Day = data[0xA];
            interval.IntervalWeekly.Every = data[0xC];
            interval.IntervalWeekly.Sun = data[0xE] == 1;
            interval.IntervalWeekly.Mon = data[0x10] == 1;
            interval.IntervalWeekly.Tue = data[0x12] == 1;
            interval.IntervalWeekly.Wed = data[0x14] == 1;
            interval.IntervalWeekly.Thu = data[0x16] == 1;
            interval.IntervalWeekly.Fri = data[0x18] == 1;
            interval.IntervalWeekly.Sat = data[0x1A] == 1;
            interval.IntervalMonthly.Value = data[0x20];
            interval.IntervalMonthly.DayEvery = data[0x1C];
            interval.IntervalMonthly.Every = data[0x1E];
            interval.IntervalMonthly.DayValue = data[0x22];
            interval.IntervalMonthly.Type = data[0x24];
            // Only a byte of exactly 1 means FIRST; every other value reads as LAST.
            interval.IntervalMonthly.When = data[0x28] == 1 ? ProgressLinesRecurringIntervals.RecurringMonthly.WhenEnum.FIRST : ProgressLinesRecurringIntervals.RecurringMonthly.WhenEnum.LAST;
            interval.BeginAt.Begin = data[0x2C];
            // The begin date's last two bytes lie under the date list flag and count (0x30,
            // 0x32), so only its first two bytes come back as written.
            interval.BeginAt.DateCustom = MPPUtility.getTimestamp(data, 0x2E);
            lines.ProgressLinesDateList.Status = data[0x30] == 1;
            lines.ProgressLinesRelationTo.Value = data[0x34];
            // The dates are 2 bytes each from 0x90 (144); the loop also stops at the record's end,
            // so 3 dates need 150 bytes.
            int count = data[0x32];
            lines.ProgressLinesDateList.List = new List<DateTime>();
            for (int i = 0; i < count && 0x90 + i * 2 + 2 <= data.Length; i++)
            {
                lines.ProgressLinesDateList.List.Add(MPPUtility.getDate2(data, 0x90 + i * 2));
            }
            lines.ProgressLinesType.Type = data[0x36];
            ProgressLines.LineStyle style = lines.ProgressLinesLineStyle;
            style.LineColorCurrent = MPPUtility.getInt(data, 0x5C);
            style.LineTypeCurrent = data[0x68];
            style.LinePointColorCurrent = MPPUtility.getInt(data, 0x69);
            style.LinePointShapeCurrent = data[0x75];
            style.LineColorAllOther = MPPUtility.getInt(data, 0x76);
            style.LineTypeAllOther = data[0x82];
            style.LinePointColorAllOther = MPPUtility.getInt(data, 0x83);
            style.LinePointShapeAllOther = data[0x8F];
            lines.ProgressLinesDateDisplay.Show = data[0x38] == 1;
            lines.ProgressLinesDateDisplay.Value = data[0x3A];
            string fontName;
            float fontSize;
            SetFont(file, data[0x3C], out fontName, out fontSize);
            MPPFont label = new MPPFont(fontName, fontSize);
            int fontStyle = data[0x3F];
            // The style bits use the same 1, 2, 4, 8 order as the text styles, combined into one
            // MPPFontStyle.
            label.Style = ((fontStyle & 1) != 0 ? MPPFontStyle.Bold : 0) | ((fontStyle & 2) != 0 ? MPPFontStyle.Italic : 0)
                | ((fontStyle & 4) != 0 ? MPPFontStyle.Underline : 0) | ((fontStyle & 8) != 0 ? MPPFontStyle.Strikeout : 0);
            lines.ProgressLinesDateDisplay.Label = label;
            return lines;
        }

        /// <summary>
        /// The header, footer and legend texts: nine lengths, then the non-empty texts in order, as
        /// ViewData.SetVarRtf writes them (its field codes such as "&P" are kept as stored).
        /// </summary>
        private void ReadViewRtf(ViewData view, byte[] data)
        {
            string[] texts = new string[9];
            // The texts start after the nine 4-byte lengths.
            int pos = 36;
            for (int i = 0; i < 9; i++)
            {
                int length = MPPUtility.getInt(data, i * 4);
                texts[i] = "";
                // A zero or overrunning length leaves the text "" and does not move pos. With
                // lengths 5, 0, 3, text 0 takes bytes 36 to 40, text 1 is "", and text 2 takes 41
                // to 43.
                if (length > 0 && pos + length <= data.Length)
                {
                    // One byte a character, zero-terminated (MPPFile.getData(text, false)).
                    texts[i] = System.Text.Encoding.Latin1.GetString(data, pos, length).TrimEnd('\0');
                    pos += length;
                }
            }
            view.Header_RTF_Left = texts[0];
            view.Header_RTF_Center = texts[1];
            view.Header_RTF_Right = texts[2];
            view.Footer_RTF_Left = texts[3];
            view.Footer_RTF_Center = texts[4];
            view.Footer_RTF_Right = texts[5];
            view.Legend_RTF_Left = texts[6];
            view.Legend_RTF_Center = texts[7];
            view.Legend_RTF_Right = texts[8];
        }

        /// <summary>
        /// Reads the tables of "   214/CTable" as Table.SetData writes them, then gives each view
        /// the table it names (by name or English name, for its kind of items).
        /// </summary>
        internal void processTables(MPPFile file, DirectoryEntry dir214)
        {
            DirectoryEntry dir = (DirectoryEntry)dir214.getEntry(Table.DIRECTORY);
            FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), 10);
            FixedData fixedData = new FixedData(Table.FIXED_SIZE, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
            VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")), ASSIGNMENT_START);
            Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));

            for (int i = 0; i < fixedData.ItemCount; i++)
            {
                byte[] data = fixedData.getByteArrayValue(i);
                byte[] meta = fixedMeta.getByteArrayValue(i);
                // The same in-use test as for views, without the check for an empty name.
                if (meta == null || (meta[8] & 23) != 23)
                {
                    continue;
                }
                Table table = new Table();
                table.ID = MPPUtility.getShort(data, 0);
                table.FullName = MPPUtility.getUnicodeString(data, 4, 104);
                // FullName keeps the stored text; Name is the RemoveAmp form that views are
                // matched against.
                table.Name = MPPUtility.RemoveAmp(table.FullName);
                table.ResourceFlag = data[108] == 1;
                table.AutoAdjust = (data[109] & 1) != 0;
                table.LockFirstColumn = (data[109] & 2) != 0;
                table.DateFormat = MPPUtility.getShort(data, 110);
                table.RowHeight = MPPUtility.getShort(data, 112);
                table.EnglishName = MPPUtility.getUnicodeString(data, 136, 94);
                table.ShowInMenu = (meta[8] & 31) == 31;
                table.mFile = file;

                byte[] block = varData.getArray(table.ID, Table.COLUMNS_TYPE);
                if (block != null && block.Length >= 2)
                {
                    // The column block starts with a count short at 0; the column entries follow
                    // from offset 2.
                    int count = MPPUtility.getShort(block, 0);
                    int pos = 2;
                    // Each column needs at least its 8-byte head plus 2 bytes of title; parsing
                    // stops when the block runs out, even below the count.
                    for (int c = 0; c < count && pos + 10 <= block.Length; c++)
                    {
                        string title = MPPUtility.getUnicodeString(block, pos + 8);
                        table.Columns.Add(new Column(table, MPPUtility.getShort(block, pos), MPPUtility.getShort(block, pos + 2),
                            block[pos + 4], block[pos + 5], title, block[pos + 6] == 1));
                        // The title is taken as UTF-16 with a 2-byte terminator: a title "Name"
                        // moves pos by 8 + 5 * 2 = 18.
                        pos += 8 + (title.Length + 1) * 2;
                    }
                }
                file.addTable(table);
            }

            // Runs after every table has been added, so any table can match any view.
            foreach (ViewData view in file.Views.Values)
            {
                bool isResource = view.ItemsType == ClassType.RESOURCE;
                foreach (Table table in file.Tables)
                {
                    // A resource view only matches resource tables, and every other item type only
                    // matches non-resource tables. Either name may match, and the first match in
                    // file.Tables wins.
                    if (table.ResourceFlag == isResource && !string.IsNullOrEmpty(view.TableName) &&
                        (table.Name == view.TableName || table.EnglishName == view.TableName))
                    {
                        view.Table = table;
                        // TableName is rewritten to the table's Name, so a view that named the
                        // English name ends up with the stored one.
                        view.TableName = table.Name;
                        break;
                    }
                }
            }
        }
    }
}
