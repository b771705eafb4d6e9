/*
 * Holds the settings of one named view over a project file (screen type, table, group, filter,
 * sort criteria, print and page setup, text and bar styles) together with the row lists that the
 * view shows. SetRel binds the view to its MPPFile and turns stored names into group, table,
 * filter and auto-filter objects; Fill or FillCollaborative then sorts, filters and groups the
 * file's tasks or resources into the lists read through AllTasks, AllResources and AllItems. Row
 * edits (insert, delete, move, indent, cut, copy, paste) take indexes into the visible rows and
 * change this view's list and the file's master list together, then renumber IDs and recalculate.
 * Subproject files keep their own view under the same Name in subViews, kept in step by
 * PrepareSubviews, SortAllTasks and FilterAllTasks. AddViewVar2Data writes the settings back: it
 * reads one keyed record of the view storage, patches fields at fixed byte offsets, splices the
 * record back and shifts the offsets in the meta entry.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ValdeTra.poifs.filesystem;
using System.IO;
using ValdeTra.Support.Collections;
using ValdeTra.support.CopyPasteCutDelete;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A view's stored settings plus its per-view row lists; Clone copies the settings only, and
    /// Dispose releases the row lists but not the rows they point to.
    /// </summary>
    public class ViewData : ICloneable, IDisposable
    {
        /// <summary>
        /// Tags an ItemObject as task, resource or assignment; this is separate from ClassType,
        /// which the ItemsType field uses.
        /// </summary>
        public enum ItemsTypes
        {
            TASK, RESOURCE, ASSIGNMENT
        }

        /// <summary>
        /// CombinationView shows two other views named by ViewTop and ViewBottom, which SetRel
        /// looks up in mFile.Views; SingleView shows this view alone.
        /// </summary>
        public enum LayoutType
        {
            SingleView,
            CombinationView
        }
        
        public LayoutType Layout = LayoutType.SingleView;
        public string Name;
        public ScreenTypes ScreenType;
        public string TableName;
        public string GroupName;
        public string FilterName;
        public bool HighlightFilter = false;
        public bool ShowInMenu;
        public int Top = -2;
        public int Bottom = -2;

        /// <summary>
        /// Names of the two panes of a combination view; when ViewBottom is not found, SetRel
        /// replaces it with ViewTop.
        /// </summary>
        public string ViewTop;
        public string ViewBottom;

        /// <summary>
        /// Nine header, footer and legend texts, empty by default; SetVarRtf stores them in this
        /// order, expanding &amp;[...] placeholders through ReplaceKeys, and an empty text keeps a
        /// zero length.
        /// </summary>
        public string Header_RTF_Left = "";
        public string Header_RTF_Center = "";
        public string Header_RTF_Right = "";
        public string Footer_RTF_Left = "";
        public string Footer_RTF_Center = "";
        public string Footer_RTF_Right = "";
        public string Legend_RTF_Left = "";
        public string Legend_RTF_Center = "";
        public string Legend_RTF_Right = "";
        public LegendType LegendType;
        public MPPFont LegendBarLabelsFont;
        public MPPColor LegendBarLabelsColor = MPPColor.Black;
        /// <summary>
        /// Print options that SetVarField writes into the print settings record; IsLandscape and
        /// IsScaledToAdjust are stored inverted, so true writes a 0 byte.
        /// </summary>
        public bool IsLandscape;
        /// <summary>
        /// Written as a short at byte 964 of the print settings record; -1 is cast to short
        /// unchanged.
        /// </summary>
        public int PaperSizeRawKind = -1;
        public int AdjustTo = 100;
        public bool IsScaledToAdjust = true;
        public int FitToXPagesWide = 1;
        public int FitByYTall = 1;
        public bool BordersAroundEveryPage = true;
        public int PrintFirstXColumns = 3;
        public bool PrintAllSheetColumns;
        public bool PrintFirstColumns;
        public bool PrintBlankPages = true;
        public bool PrintNotes;
        public double LegendWidth = 2;

        /// <summary>
        /// Field numbers of up to three sort keys; DATA_DRAWING marks an empty slot, and SetSort
        /// writes it with a DATA_DRAWING marker instead of the item-type value. If all three are
        /// empty, SetRel puts Alternate_Criteria into slot 1.
        /// </summary>
        public int Sort_Criteria_1 = DATA_DRAWING;
        public bool Sort_Criteria_1_Ascending = true;
        public int Sort_Criteria_2 = DATA_DRAWING;
        public bool Sort_Criteria_2_Ascending = true;
        public int Sort_Criteria_3 = DATA_DRAWING;
        public bool Sort_Criteria_3_Ascending = true;
        /// <summary>
        /// Set by SetRel to 23 for task views and 0 for resource views, always ascending, and used
        /// only as the slot-1 fallback.
        /// </summary>
        public int Alternate_Criteria;
        public bool Alternate_Criteria_Ascending;
        public bool IsCustom;
        public AutoFilter AutoFilter;
        public ProgressLines ProgressLines;
        public Filter NewFilter;
        public bool NewHighlight;

        public ArrayList Drawings;
        public object AdvancedPrintSettings;

        /// <summary>
        /// Backing field of mFile; SetRel sets it, Fill sets it when still null, and
        /// PrepareSubviews sets it on each new subproject view.
        /// </summary>
        private MPPFile _mFile;
        public MPPFile mFile
        {
            get
            {
                return _mFile;
            }
            set
            {
                _mFile = value;
            }
        }
        public int ID;
        public Table Table;
        /// <summary>
        /// Default row height; MakeSureOfReferences restores 19 when it is 0, and team planner
        /// views with no text lines set it to TPLayout.BarHeightTeamPlanner.
        /// </summary>
        public int MinRowHeight = 19;
        /// <summary>
        /// Allowed Gantt bar heights; the layout record stores the index of GLayout.BarHeight in
        /// this list, so a height not listed gives FindIndex -1 before the byte cast.
        /// </summary>
        public static int[] BarHeightList = new int[] { 6, 8, 10, 12, 14, 18, 24 };
        /// <summary>
        /// Row height steps in increments of 18: from 24 for team planner rows and from 18 for
        /// unscheduled rows.
        /// </summary>
        public static int[] BarHeightListTeamPlanner = new int[] { 24, 42, 60, 78, 96, 114, 132, 150, 168, 186 };
        public static int[] BarHeightListUnscheduled = new int[] { 18, 36, 54, 72, 90, 108, 126, 144, 162, 180 };
        public Filter Filter;
        public bool Highlight;
        public Group Group;
        public Sort Sort = new Sort();
        public ClassType ItemsType;
        public Timescale Timescale;
        public GanttLayout GLayout;
        public TPLayout TPLayout;
        public Gridlines GGridlines;
        public TextStyle[] TextStyles;
        public ArrayList BarStyles;
        public ArrayList BoxStyles;
        /// <summary>
        /// Split position, written as a short at byte 35 of the split-and-sort record for Gantt
        /// charts only.
        /// </summary>
        public int Split = 256;
        public int BarRows = 1;
        /// <summary>
        /// Four-slot int arrays created by the constructor and given new copies by Clone.
        /// </summary>
        public int[] TextTop;
        public int[] TextBottom;
        public Timescale LowerTimescale;

        /// <summary>
        /// Set by SetRel for a combination view whose top pane is missing or whose either pane is a
        /// timeline; SetRel then returns before binding rows, table, sort, timescale or filter.
        /// </summary>
        public bool Deleted;
        /// <summary>
        /// Pending-work flags: SetRel sets Regroup and Resort, FillItems applies Refilter and
        /// Resort to Items and then clears all three whatever it applied.
        /// </summary>
        public bool Regroup = false;
        public bool Refilter = false;
        public bool Resort = false;
        /// <summary>
        /// Per-stage row lists. For tasks the filter stage is m_allTasksViewsFilter, the grouped or
        /// sorted stage m_allTasksViewsSortFilter, and AllTasks exposes
        /// m_allTasksViewsSortFilterAutoFilter. For resources AllFiltredResource exposes
        /// m_allResourcesViewsSortFilter and AllResources exposes
        /// m_allResourcesViewsSortAutoFilter. Dispose nulls six of these, all but the two Sort
        /// lists.
        /// </summary>
        private ArrayList m_allTasksViewsSort = new ArrayList();
        public ArrayList m_allTasksViewsFilter = new ArrayList();
        public ArrayList m_allTasksViewsSortFilter = new ArrayList();
        public ArrayList m_allTasksViewsSortFilterAutoFilter = new ArrayList();
        private ArrayList m_allResourcesViewsSort = new ArrayList();
        public ArrayList m_allResourcesViewsFilter = new ArrayList();
        public ArrayList m_allResourcesViewsSortFilter = new ArrayList();
        public ArrayList m_allResourcesViewsSortAutoFilter = new ArrayList();

        /// <summary>
        /// Rows of a task view as last set by Fill, SortTasks or a row edit here; every insert,
        /// delete and move updates this list and mFile.AllTasks together, so both must contain the
        /// rows they touch.
        /// </summary>
        public virtual ArrayList AllTasks
        {
            get
            {
                return m_allTasksViewsSortFilterAutoFilter;
            }
            set
            {
                m_allTasksViewsSortFilterAutoFilter = value;
            }
        }
        /// <summary>
        /// The filter stage; while Highlight is on it holds every row, because highlighting marks
        /// matches instead of dropping the others.
        /// </summary>
        public virtual ArrayList AllFiltredTasks
        {
            get
            {
                return m_allTasksViewsFilter;
            }
            set
            {
                m_allTasksViewsFilter = value;
            }
        }
        /// <summary>
        /// Read after SortFunctions.Sort(this) as the sorted rows: resource fills clone it before
        /// grouping, and FillCollaborative reads it as the sorted task list.
        /// </summary>
        public ArrayList AllItemsSorted = new ArrayList();
        /// <summary>
        /// Rows of a resource view after grouping and filtering; the resource row methods index
        /// this list through GetVisibleResources.
        /// </summary>
        public virtual ArrayList AllResources
        {
            get
            {
                return m_allResourcesViewsSortAutoFilter;
            }
            set
            {
                m_allResourcesViewsSortAutoFilter = value;
            }
        }
        public virtual ArrayList AllFiltredResource
        {
            get
            {
                return m_allResourcesViewsSortFilter;
            }
            set
            {
                m_allResourcesViewsSortFilter = value;
            }
        }
        /// <summary>
        /// Set by Fill and FilterTasks to the unfiltered list and rebuilt from scratch as
        /// ItemObject wrappers by FillAllItems, which needs it to be non-null.
        /// </summary>
        public ArrayList AllItems;
        /// <summary>
        /// Row list that FillItems filters and sorts in place of the other stages.
        /// </summary>
        public ArrayList Items;
        public bool ScreenReconstruct;

        public object Tag;

        public int UpsLockedIndex;

        /// <summary>
        /// When set, Fill hands over to FillCollaborative.
        /// </summary>
        public bool InCollaboration;

        /// <summary>
        /// Name used by GetSaveID to find this view in the format file, first as a dictionary key
        /// and then against each view's EnglishName.
        /// </summary>
        internal string EnName;

        /// <summary>
        /// Placeholder names usable in header, footer and legend text; ReplaceKeys swaps
        /// "&amp;[name]" for the code at the same index of _SavedKeys, so both arrays must keep the
        /// same length and order.
        /// </summary>
        private string[] _GeneralKeys = { "Page", "Pages", "Project Title", "Company", "Manager", "Start Date", "Finish Date", "Current Date", "Status Date", "View", "Report",
            "Filter", "Group name", "File", "File Name and Path", "Saved Date", "Date", "Time", "Subject", "Author", "Keyword" };
        /// <summary>
        /// Stored codes for _GeneralKeys, index for index.
        /// </summary>
        private string[] _SavedKeys   = { "&P", "&2", "&p", "&c", "&m", "&s", "&f", "&d", "&t", "&v", "&r",
            "&1", "&N181&", "&F", "&N23&", "&3", "&D", "&T", "&S", "&A", "&K" };

        /// <summary>
        /// Repeats the field initialisers, so a view built with this constructor has every stage
        /// list, two zeroed four-slot text arrays, a fresh Sort and a row height of 19.
        /// </summary>
        public ViewData()
        {
            m_allTasksViewsSort = new ArrayList();
            m_allTasksViewsFilter = new ArrayList();
            m_allTasksViewsSortFilter = new ArrayList();
            m_allTasksViewsSortFilterAutoFilter = new ArrayList();
            m_allResourcesViewsSort = new ArrayList();
            m_allResourcesViewsFilter = new ArrayList();
            m_allResourcesViewsSortFilter = new ArrayList();
            m_allResourcesViewsSortAutoFilter = new ArrayList();
            HighlightFilter = false;
            Top = -2;
            Bottom = -2;

            Layout = LayoutType.SingleView;
            Split = 256;
            Header_RTF_Left = "";
            Header_RTF_Center = "";
            Header_RTF_Right = "";
            Footer_RTF_Left = "";
            Footer_RTF_Center = "";
            Footer_RTF_Right = "";
            Legend_RTF_Center = "";
            Legend_RTF_Left = "";
            Legend_RTF_Right = "";
            Sort_Criteria_1 = DATA_DRAWING;
            Sort_Criteria_1_Ascending = true;
            Sort_Criteria_2 = DATA_DRAWING;
            Sort_Criteria_2_Ascending = true;
            Sort_Criteria_3 = DATA_DRAWING;
            Sort_Criteria_3_Ascending = true;

            TextTop = new int[4];
            TextTop.Initialize();
            TextBottom = new int[4];
            TextBottom.Initialize();

            BarRows = 1;

            Sort = new Sort();

            MinRowHeight = 19;
        }

        /// <summary>
        /// Binds the view to mFile and resolves its stored names into objects: combination panes,
        /// group, table, filter and auto-filter, and one parent entry per task or resource under
        /// this view's Name. It also defaults the sort criteria and the timescale. Call it before
        /// Fill, which uses Group and Filter without null checks.
        /// </summary>
        public void SetRel(MPPFile mFile)
        {
            _mFile = mFile;

            // A combination view takes its item type from the top pane; it is marked Deleted when
            // that pane is missing or when either pane is a timeline.
            if (Layout == LayoutType.CombinationView)
            {
                ViewData viewTop, viewBottom;
                mFile.Views.TryGetValue(ViewTop, out viewTop);
                mFile.Views.TryGetValue(ViewBottom, out viewBottom);
                if (viewTop != null)
                {
                    ItemsType = viewTop.ItemsType;
                    // The bottom pane falls back to the top one, which also keeps viewBottom
                    // non-null for the timeline test below.
                    if (viewBottom == null)
                    {
                        ViewBottom = ViewTop;
                        viewBottom = viewTop;
                    }

                    Deleted = viewTop.ScreenType == ScreenTypes.TIMELINE || viewBottom.ScreenType == ScreenTypes.TIMELINE;
                }
                else
                {
                    Deleted = true;
                }
            }

            // Group resolution: first the group of this item type named GroupName; failing that,
            // the first group of this type with no rows, whose name is then stored in GroupName.
            // If neither exists Group stays as it was.
            foreach (Group group in mFile.Groups)
            {
                if (group.Type == ItemsType && group.Name == GroupName)
                {
                    Group = group;
                    break;
                }
            }
            if (Group == null)
            {
                foreach (Group group in mFile.Groups)
                {
                    if (group.Type == ItemsType && group.Rows.Count == 0)
                    {
                        Group = group;
                        GroupName = Group.Name;
                        break;
                    }
                }
            }

            // Any view with a real group sets the file-wide UsesGroupByFeature; nothing here ever
            // clears it.
            if (!HasNoGroup)
            {
                mFile.UsesGroupByFeature = true;
            }

            Regroup = true;

            bool isTaskTable = ItemsType == ClassType.TASK;
            // A deleted combination view keeps its group and Regroup flag but binds nothing else.
            if (Layout == LayoutType.CombinationView && Deleted)
            {
                return;
            }

            if (isTaskTable)
            {
                // ParentItem maps a view name to the row's parent in that view. The "" entry is
                // added from ParentTask only while the map is still empty; this view's entry is
                // always reset to ParentTask.
                foreach (Task t in mFile.AllTasks)
                {
                    if (t.ParentItem.Count == 0)
                    {
                        if (t.ParentItem.ContainsKey(""))
                        {
                            t.ParentItem[""] = t.ParentTask;
                        }
                        else
                        {
                            t.ParentItem.Add("", t.ParentTask);
                        }
                    }
                    if (t.ParentItem.ContainsKey(Name))
                    {
                        t.ParentItem[Name] = t.ParentTask;
                    }
                    else
                    {
                        t.ParentItem.Add(Name, t.ParentTask);
                    }
                    // Grouping moves the tasks under its group rows; the outline level goes back too.
                    t.OutlineLevel = t.OutlineLevelOriginal;
                }
            }
            else
            {
                // Resources have no parent row, so both the "" entry and this view's entry are set
                // to null.
                foreach (Resource r in mFile.AllResources)
                {
                    if (r.ParentItem.Count == 0)
                    {
                        if (r.ParentItem.ContainsKey(""))
                        {
                            r.ParentItem[""] = null;
                        }
                        else
                        {
                            r.ParentItem.Add("", null);
                        }
                    }
                    if (r.ParentItem.ContainsKey(Name))
                    {
                        r.ParentItem[Name] = null;
                    }
                    else
                    {
                        r.ParentItem.Add(Name, null);
                    }
                }
            }

            // An unnamed table gets the name stored under kTable_Entry in the file's language
            // dictionary.
            if (TableName == null || TableName == string.Empty)
            {
                TableName = mFile.Lang.HPVDictionary["kTable_Entry"].ToString();
            }

            // A table must match by name and by kind: ResourceFlag must be true for resource views
            // and false for task views, so two tables with the same name are told apart. Table
            // stays as it was if nothing matches.
            foreach (Table table in mFile.Tables)
            {
                if (table.Name == TableName && table.ResourceFlag == !isTaskTable)
                {
                    Table = table;
                    break;
                }
            }
            // Team planner views ignore TableName and get a new built-in table; its third column
            // is dropped when unscheduled work is hidden and there are more than two columns.
            if (ScreenType == ScreenTypes.TEAM_PLANNER)
            {
                Table tTeamPlanner = new Table("Team Planner", true, mFile.Lang);
                if (TPLayout.HideUnscheduled && tTeamPlanner.Columns.Count > 2)
                {
                    tTeamPlanner.Columns.RemoveAt(2);
                }
                TableName = "Team Planner";
                Table = tTeamPlanner;
                // When Textlines is 0 the team planner layout gets two text lines, bar height 1
                // and no rollup, and MinRowHeight takes the same value 1.
                if (TPLayout.Textlines == 0)
                {
                    TPLayout.Textlines = 2;
                    TPLayout.BarHeightTeamPlanner = 1;
                    MinRowHeight = TPLayout.BarHeightTeamPlanner;
                    TPLayout.Rollup = 0;
                }
            }

            // The fallback sort applies only when all three slots are empty: a new task view with
            // three DATA_DRAWING slots ends up sorting ascending by 23, a resource view by 0.
            Alternate_Criteria = isTaskTable ? 23 : 0;
            Alternate_Criteria_Ascending = true;
            if (Sort_Criteria_1 == DATA_DRAWING && Sort_Criteria_2 == DATA_DRAWING && Sort_Criteria_3 == DATA_DRAWING)
            {
                Sort_Criteria_1 = Alternate_Criteria;
                Sort_Criteria_1_Ascending = Alternate_Criteria_Ascending;
            }

            // The timescale is created if missing; its week start and fiscal year always come from
            // the project header, overwriting stored values.
            if (Timescale == null)
            {
                Timescale = new Timescale();
            }

            Timescale.WeekStart = mFile.ProjectHeader.WeekStartDay;
            Timescale.YearStart = mFile.ProjectHeader.FiscalYear;

            // Filter resolution mirrors the group: the filter of this type named FilterName, else
            // the first of this type with no rows, whose name is stored in FilterName.
            foreach (Filter filter in mFile.Filters)
            {
                if (filter.Type == ItemsType && filter.Name == FilterName)
                {
                    Filter = filter;
                    break;
                }
            }
            if (Filter == null)
            {
                foreach (Filter filter in mFile.Filters)
                {
                    if (filter.Type == ItemsType && filter.Rows.Count == 0)
                    {
                        Filter = filter;
                        FilterName = Filter.Name;
                        break;
                    }
                }
            }

            // The auto-filter is rebuilt when missing or when ID is -1, then gets one column entry
            // for each table field it lacks. Any exception in this block is caught and ignored,
            // and the method carries on.
            try
            {
                if (AutoFilter == null || ID == -1)
                {
                    AutoFilter = new AutoFilter(mFile);
                }

                AutoFilter.ShowSummaryRows = mFile.ProjectHeader.ShowSummaryTasks;

                if (Table != null)
                {
                    foreach (Column col in Table.Columns)
                    {
                        if (!AutoFilter.Columns.ContainsKey(col.FieldType))
                        {
                            ColumnAutoFilter columnAutoFilter = new ColumnAutoFilter(mFile, AutoFilterListItemGenericTag.GenericInformationTypes.All, col.FieldType, ItemsType, ScreenType);
                            AutoFilter.AddColumn(col.FieldType, columnAutoFilter);
                        }
                    }
                }
            }
            catch
            {
            }
            // A missing Sort is replaced by one that keeps the outline structure.
            if (Sort == null)
            {
                Sort = new Sort();
                Sort.KeepOutlineStructure = true;
            }

            Resort = true;
        }

        /// <summary>
        /// Recreates any null stage list, so a view whose lists were dropped by Dispose can be
        /// filled again, and resets a zero row height; Clone calls it on every copy.
        /// </summary>
        public void MakeSureOfReferences()
        {
            // When we are in product server, we can't be sure that for a ViewData, all array lists sort the rights tasks.
            // That may be due to delete and afterward undo, resulting in object recreation.
            // This method is the way to ensure we have all the arraylists
            if (m_allTasksViewsSort == null)
            {
                m_allTasksViewsSort = new ArrayList();
            }
            if (m_allTasksViewsFilter == null)
            {
                m_allTasksViewsFilter = new ArrayList();
            }
            if (m_allTasksViewsSortFilter == null)
            {
                m_allTasksViewsSortFilter = new ArrayList();
            }
            if (m_allTasksViewsSortFilterAutoFilter == null)
            {
                m_allTasksViewsSortFilterAutoFilter = new ArrayList();
            }
            if (m_allResourcesViewsSort == null)
            {
                m_allResourcesViewsSort = new ArrayList();
            }
            if (m_allResourcesViewsFilter == null)
            {
                m_allResourcesViewsFilter = new ArrayList();
            }
            if (m_allResourcesViewsSortFilter == null)
            {
                m_allResourcesViewsSortFilter = new ArrayList();
            }
            if (m_allResourcesViewsSortAutoFilter == null)
            {
                m_allResourcesViewsSortAutoFilter = new ArrayList();
            }

            // A min row height of "0" may come from older saved data, so it is reset to the default.
            if (MinRowHeight == 0)
            {
                MinRowHeight = 19;
            }
        }

        /// <summary>
        /// True when no group is bound or the bound group is the no-group entry; insert, move and
        /// parent handling branch on it.
        /// </summary>
        public bool HasNoGroup
        {
            get
            {
                return Group == null || Group.IsNoGroup;
            }
        }

        /// <summary>
        /// Rebuilds AllItems as ItemObject wrappers for the screen type. Task screens link each
        /// wrapper to its parent's wrapper by parent UniqueID, resource screens add flat wrappers,
        /// and form and diagram screens leave the list empty. The project summary task (UniqueID 0)
        /// is left out unless the header shows it.
        /// </summary>
        public void FillAllItems()
        {
            ItemObject item;
            Hashtable hashParent = new Hashtable();

            AllItems.Clear();

            switch (ScreenType)
            {
                case ScreenTypes.GANTT_CHART:
                case ScreenTypes.TASK_SHEET:
                case ScreenTypes.CALENDAR:
                    foreach (Task t in mFile.AllTasks)
                    {
                        if (t.UniqueID == 0 && !mFile.ProjectHeader.ShowProjectSummaryTask)
                        {
                            continue;
                        }

                        item = new ItemObject();
                        item.Item = t;
                        item.UID = t.UniqueID;
                        item.Type = ItemsTypes.TASK;
                        AllItems.Add(item);
                        // Keyed by UniqueID; Hashtable.Add throws on a second task with the same
                        // UniqueID.
                        hashParent.Add(item.UID, item);
                    }

                    // Linking runs after all wrappers exist, so a parent listed after its child is
                    // still found; a child of the skipped summary task finds no parent wrapper and
                    // stays top-level.
                    foreach (ItemObject node in AllItems)
                    {
                        Int32 PUID = ((Task)node.Item).ParentTask.UniqueID;
                        if (hashParent.Contains(PUID))
                        {
                            node.Parent = (ItemObject)hashParent[PUID];
                            node.Parent.SubItems.Add(node);
                        }
                    }
                    break;

                case ScreenTypes.RESOURCE_SHEET:
                case ScreenTypes.RESOURCE_GRAPH:

                // Resource sheet, resource graph and team planner share this case by falling
                // through.
                case ScreenTypes.TEAM_PLANNER:
                    foreach (Resource r in mFile.AllResources)
                    {
                        item = new ItemObject();
                        item.Item = r;
                        item.UID = r.UniqueID;
                        item.Type = ItemsTypes.RESOURCE;
                        AllItems.Add(item);
                        hashParent.Add(item.UID, item);
                    }
                    break;

                // Same flat wrappers, but they are not recorded by UniqueID, so duplicate
                // UniqueIDs do not throw here.
                case ScreenTypes.RESOURCE_USAGE:
                    foreach (Resource r in mFile.AllResources)
                    {
                        item = new ItemObject();
                        item.Item = r;
                        item.UID = r.UniqueID;
                        item.Type = ItemsTypes.RESOURCE;
                        AllItems.Add(item);
                    }
                    break;

                case ScreenTypes.TASK_USAGE:
                    foreach (Task t in mFile.AllTasks)
                    {
                        if (t.UniqueID == 0 && !mFile.ProjectHeader.ShowProjectSummaryTask)
                        {
                            continue;
                        }

                        item = new ItemObject();
                        item.Item = t;
                        item.UID = t.UniqueID;
                        item.Type = ItemsTypes.TASK;
                        AllItems.Add(item);
                        hashParent.Add(item.UID, item);
                    }

                    foreach (ItemObject node in AllItems)
                    {
                        Int32 PUID = ((Task)node.Item).ParentTask.UniqueID;
                        if (hashParent.Contains(PUID))
                        {
                            node.Parent = (ItemObject)hashParent[PUID];
                            node.Parent.SubItems.Add(node);
                        }
                    }
                    break;

                // Diagrams and forms fall through to a break and get no rows.
                case ScreenTypes.NETWORK_DIAGRAM:
                case ScreenTypes.RELATIONSHIP_DIAGRAM:

                case ScreenTypes.TASK_FORM:
                case ScreenTypes.RESOURCE_FORM:
                case ScreenTypes.TASK_DETAILS_FORM:
                case ScreenTypes.TASK_NAME_FORM:

                case ScreenTypes.RESOURCE_NAME_FORM:
                    break;


            }
        }

        /// <summary>
        /// Applies a pending filter and then a pending sort to Items, each replacing the list, and
        /// clears all three flags afterwards.
        /// </summary>
        public void FillItems()
        {
            if (Refilter)
            {
                Items = this.Filter.FilterList(Items, Highlight, Name);
            }
            if (Resort)
            {
                Items = this.Sort.SortList(Items);
            }

            Regroup = false;
            Refilter = false;
            Resort = false;
        }

        /// <summary>
        /// Refills from the bound file under the view's own name.
        /// </summary>
        public virtual void Fill()
        {
            Fill(mFile, Name);
        }

        /// <summary>
        /// Rebuilds the row lists. Tasks: copy the file's tasks, drop the hidden summary task,
        /// sort, filter or highlight, then group into m_allTasksViewsSortFilter. Resources: sort,
        /// group a copy of AllItemsSorted, then filter or highlight into AllResources. ViewName is
        /// the key for highlight marks and parent entries; inside this method mFile is the
        /// parameter, which shadows the property.
        /// </summary>
        public virtual void Fill(MPPFile mFile, string ViewName)
        {
            if (InCollaboration)
            {
                FillCollaborative();
                return;
            }

            if (mFile == null)
                throw new Exception(@"ViewData.Fill: mFile is null");

            // The argument is adopted only when no file is bound yet; a bound view keeps its own
            // file.
            if (this.mFile == null)
                this.mFile = mFile;

            if (this.mFile == null)
                throw new Exception(@"ViewData.Fill: this.mFile is null");

            // HighlightFilter can only switch Highlight on; clearing it here does not turn
            // Highlight off.
            if (HighlightFilter)
            {
                Highlight = HighlightFilter;
            }

            ArrayList temp;
            if (ItemsType == ClassType.TASK)
            {
                // ArrayList.Clone is shallow, so removing the summary task from the copy leaves
                // mFile.AllTasks intact while the task objects stay shared.
                temp = (ArrayList)mFile.AllTasks.Clone();

                if (!mFile.ProjectHeader.ShowProjectSummaryTask && mFile.TasksUniqueIDs.Contains(0))
                {
                    Task t = (Task)mFile.TasksUniqueIDs[0];
                    temp.Remove(t);
                }

                // The copy is stored in AllTasks before sorting and read back afterwards, so the
                // order used below is whatever AllTasks holds once sortFunctions.Sort(this)
                // returns.
                AllTasks = temp;

                SortFunctions sortFunctions = new SortFunctions(ItemsType, mFile);
                sortFunctions.Sort(this);

                temp = AllTasks;

                // With Highlight on, the filter only marks: every row is kept and each match gets
                // this view's name in Highlighted. Otherwise only the matches are kept and their
                // mark for this view is removed.
                if (Highlight)
                {
                    ArrayList filtred = Filter.FilterList(temp, Highlight, Name);
                    // AllItems and the filter stage end up as one shared list here, so later
                    // changes to either show in both.
                    m_allTasksViewsFilter = temp;
                    AllItems = temp;
                    foreach (Task t in filtred)
                    {
                        t.Highlighted.Add(Name);
                    }
                }
                else
                {
                    m_allTasksViewsFilter = Filter.FilterList(temp, Highlight, Name);
                    AllItems = temp;
                    foreach (Task t in m_allTasksViewsFilter)
                    {
                        t.Highlighted.Remove(Name);
                    }
                }

                // Grouping runs last, on the filtered rows, and fills the sort-filter stage;
                // AllTasks keeps the sorted, unfiltered rows.
                m_allTasksViewsSortFilter = Group.GroupList(m_allTasksViewsFilter, mFile, Name);

            }
            else
            {
                // Resources are sorted, then grouped, then filtered; the unhighlight loop
                // type-checks each entry because the grouped list is not assumed to hold only
                // resources.
                SortFunctions sortFunctions = new SortFunctions(ItemsType, mFile);
                sortFunctions.Sort(this);

                temp = (ArrayList)AllItemsSorted.Clone();
                temp = Group.GroupList(temp, mFile, Name);

                if (Highlight)
                {
                    ArrayList filtred = Filter.FilterList(temp, Highlight, Name);
                    AllResources = temp;
                    foreach (Resource r in filtred)
                    {
                        r.Highlighted.Add(Name);
                    }
                }
                else
                {
                    AllResources = Filter.FilterList(temp, Highlight, Name);
                    foreach (object res in AllResources)
                    {
                        if (res is Resource)
                        {
                            ((Resource)res).Highlighted.Remove(Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collaboration variant of Fill. For tasks it restores each row's parent entry for this
        /// view from ParentTask, sorts, applies the auto-filter when the file has one active, then
        /// filters or highlights; task rows are not grouped. Resource views are handled as in Fill.
        /// </summary>
        public void FillCollaborative()
        {
            if (mFile == null)
                throw new Exception(@"ViewData.Fill: mFile is null");

            if (mFile == null)
                mFile = mFile;

            if (mFile == null)
                throw new Exception(@"ViewData.Fill: this.mFile is null");

            if (HighlightFilter)
            {
                Highlight = HighlightFilter;
            }

            ArrayList temp;
            if (ItemsType == ClassType.TASK)
            {
                // Set when the summary task is dropped, so that its children get a null parent for
                // this view and show at top level.
                bool hasRemovedProjectSummaryTask = false;
                temp = (ArrayList)mFile.AllTasks.Clone();

                if (!mFile.ProjectHeader.ShowProjectSummaryTask && mFile.TasksUniqueIDs.Contains(0))
                {
                    Task t = (Task)mFile.TasksUniqueIDs[0];
                    temp.Remove(t);
                    hasRemovedProjectSummaryTask = true;
                }

                // Because we can change the view, we need to set back the parent item
                foreach (Task t in temp)
                {
                    t.ParentItem[Name] = t.ParentTask;
                    if (t.ParentTask != null && t.ParentTask.UniqueID == 0 && hasRemovedProjectSummaryTask)
                    {
                        t.ParentItem[Name] = null;
                    }
                }

                AllTasks = temp;

                // The sort-filter stage is seeded from AllTasks before sorting; when the
                // auto-filter is active, it reads that stage list rather than AllItemsSorted, and
                // its result replaces the rows used below.
                m_allTasksViewsSortFilter = (ArrayList)AllTasks.Clone();
                SortFunctions sortFunctions = new SortFunctions(ItemsType, mFile);
                sortFunctions.Sort(this);

                temp = AllItemsSorted;

                if (mFile.AutoFilterActive)
                {
                    m_allTasksViewsSortFilter = this.AutoFilter.AutoFilterList(m_allTasksViewsSortFilter, Name);
                    temp = m_allTasksViewsSortFilter;
                }

                if (Highlight)
                {
                    ArrayList filtred = this.Filter.FilterList(temp, Highlight, Name);
                    m_allTasksViewsFilter = temp;
                    AllItems = temp;
                    foreach (Task t in filtred)
                    {
                        t.Highlighted.Add(Name);
                    }
                }
                else
                {
                    m_allTasksViewsFilter = this.Filter.FilterList(temp, Highlight, Name);
                    AllItems = temp;
                    foreach (Task t in m_allTasksViewsFilter)
                    {
                        t.Highlighted.Remove(Name);
                    }
                }
            }
            else
            {
                SortFunctions sortFunctions = new SortFunctions(ItemsType, mFile);
                sortFunctions.Sort(this);

                temp = (ArrayList)AllItemsSorted.Clone();
                temp = this.Group.GroupList(temp, mFile, Name);

                if (Highlight)
                {
                    ArrayList filtred = Filter.FilterList(temp, Highlight, Name);
                    AllResources = temp;
                    foreach (Resource r in filtred)
                    {
                        r.Highlighted.Add(Name);
                    }
                }
                else
                {
                    AllResources = Filter.FilterList(temp, Highlight, Name);
                    foreach (object res in AllResources)
                    {
                        if (res is Resource)
                        {
                            ((Resource)res).Highlighted.Remove(Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Name unless it is empty; a null Name is returned as null, since null differs
        /// from string.Empty.
        /// </summary>
        public override string ToString()
        {
            return Name != string.Empty ? Name : "";
        }

        /// <summary>
        /// True only when all six lists that Dispose clears are null; the two Sort lists are not
        /// checked.
        /// </summary>
        public bool IsDisposed()
        {
            return m_allResourcesViewsFilter == null && m_allResourcesViewsSortFilter == null && m_allResourcesViewsSortAutoFilter == null && m_allTasksViewsFilter == null && m_allTasksViewsSortFilter == null && m_allTasksViewsSortFilterAutoFilter == null;
        }

        /// <summary>
        /// Clears and drops six stage lists; the task and resource objects belong to the file and
        /// are untouched. Fill can leave AllItems pointing at one of these lists, so clearing it
        /// empties AllItems too. MakeSureOfReferences recreates the lists.
        /// </summary>
        public void Dispose()
        {
            if (m_allResourcesViewsFilter != null)
            {
                m_allResourcesViewsFilter.Clear();
                m_allResourcesViewsFilter = null;
            }
            if (m_allResourcesViewsSortFilter != null)
            {
                m_allResourcesViewsSortFilter.Clear();
                m_allResourcesViewsSortFilter = null;
            }
            if (m_allResourcesViewsSortAutoFilter != null)
            {
                m_allResourcesViewsSortAutoFilter.Clear();
                m_allResourcesViewsSortAutoFilter = null;
            }
            if (m_allTasksViewsFilter != null)
            {
                m_allTasksViewsFilter.Clear();
                m_allTasksViewsFilter = null;
            }
            if (m_allTasksViewsSortFilter != null)
            {
                m_allTasksViewsSortFilter.Clear();
                m_allTasksViewsSortFilter = null;
            }
            if (m_allTasksViewsSortFilterAutoFilter != null)
            {
                m_allTasksViewsSortFilterAutoFilter.Clear();
                m_allTasksViewsSortFilterAutoFilter = null;
            }
        }

        /// <summary>
        /// Copies plain settings and clones the timescale, text style array, style lists and text
        /// arrays; BarStyles and BoxStyles are new lists holding the same style objects, and
        /// GLayout and GGridlines are shared with the original. Row lists, Table, Filter, Group,
        /// AutoFilter and the file binding are not copied, so the copy needs SetRel before Fill.
        /// </summary>
        public object Clone()
        {
            ViewData view = new ViewData
            {
                Layout = Layout,
                Name = Name,
                ScreenType = ScreenType,
                TableName = TableName,
                GroupName = GroupName,
                FilterName = FilterName,
                HighlightFilter = HighlightFilter,
                ShowInMenu = ShowInMenu,
                Top = Top,
                Bottom = Bottom,
                ViewTop = ViewTop,
                ViewBottom = ViewBottom,

                Header_RTF_Left = Header_RTF_Left,
                Header_RTF_Center = Header_RTF_Center,
                Header_RTF_Right = Header_RTF_Right,
                Footer_RTF_Left = Footer_RTF_Left,
                Footer_RTF_Center = Footer_RTF_Center,
                Footer_RTF_Right = Footer_RTF_Right,
                Legend_RTF_Left = Legend_RTF_Left,
                Legend_RTF_Center = Legend_RTF_Center,
                Legend_RTF_Right = Legend_RTF_Right,
                IsLandscape = IsLandscape,
                PaperSizeRawKind = PaperSizeRawKind,
                AdjustTo = AdjustTo,
                IsScaledToAdjust = IsScaledToAdjust,
                FitToXPagesWide = FitToXPagesWide,
                FitByYTall = FitByYTall,
                BordersAroundEveryPage = BordersAroundEveryPage,
                PrintFirstXColumns = PrintFirstXColumns,
                PrintFirstColumns = PrintFirstColumns,
                PrintAllSheetColumns = PrintAllSheetColumns,
                PrintNotes = PrintNotes,
                PrintBlankPages = PrintBlankPages,

                Sort_Criteria_1 = Sort_Criteria_1,
                Sort_Criteria_1_Ascending = Sort_Criteria_1_Ascending,
                Sort_Criteria_2 = Sort_Criteria_2,
                Sort_Criteria_2_Ascending = Sort_Criteria_2_Ascending,
                Sort_Criteria_3 = Sort_Criteria_3,
                Sort_Criteria_3_Ascending = Sort_Criteria_3_Ascending,
                Alternate_Criteria = Alternate_Criteria,
                Alternate_Criteria_Ascending = Alternate_Criteria_Ascending,

                ID = ID,
                ItemsType = ItemsType,
                Split = Split,
                BarRows = BarRows
            };

            view.Timescale = Timescale != null ? (Timescale)Timescale.Clone() : null;
            view.GLayout = GLayout;
            view.GGridlines = GGridlines;
            view.TextStyles = TextStyles != null ? (TextStyle[])TextStyles.Clone() : null;
            view.BarStyles = BarStyles != null ? (ArrayList)BarStyles.Clone() : null;
            view.BoxStyles = BoxStyles != null ? (ArrayList)BoxStyles.Clone() : null;
            view.TextTop = TextTop != null ? (int[])TextTop.Clone() : null;
            view.TextBottom = TextBottom != null ? (int[])TextBottom.Clone() : null;

            view.ScreenReconstruct = true;

            view.MakeSureOfReferences();
            return view;
        }

        /// <summary>
        /// Gives every loaded subproject a view under this Name, creating and registering one when
        /// missing, and copies this view's item type, highlight, outline option, sort criteria and
        /// a clone of its filter, so Filter must be bound. Task subviews get each stage reset to
        /// the subfile's tasks without its summary task (UniqueID 0), each stage as its own copy so
        /// they can diverge.
        /// </summary>
        public void PrepareSubviews()
        {
            foreach (MPPFile subFile in mFile.GetAllSubprojects().Select(s => s.subFile).ToList())
            {
                ViewData view;
                if (subFile.subViews.ContainsKey(Name))
                    view = subFile.subViews[Name];
                else
                {
                    view = new ViewData();
                    view.Name = Name;
                    view.mFile = subFile;
                    subFile.subViews.Add(Name, view);
                }
                view.ItemsType = this.ItemsType;
                view.Highlight = this.Highlight;
                if (view.ItemsType == ClassType.TASK)
                {
                    ArrayList n = new ArrayList(subFile.AllTasks.Where(t => ((Task)t).UniqueID != 0).ToList());
                    view.AllItems = (ArrayList)n.Clone();
                    view.AllTasks = (ArrayList)n.Clone();
                    view.m_allTasksViewsSort = (ArrayList)n.Clone();
                    view.m_allTasksViewsFilter = (ArrayList)n.Clone();
                    view.m_allTasksViewsSortFilter = (ArrayList)n.Clone();
                }
                view.Sort.KeepOutlineStructure = Sort.KeepOutlineStructure;
                view.Sort_Criteria_1 = this.Sort_Criteria_1;
                view.Sort_Criteria_1_Ascending = this.Sort_Criteria_1_Ascending;
                view.Sort_Criteria_2 = this.Sort_Criteria_2;
                view.Sort_Criteria_2_Ascending = this.Sort_Criteria_2_Ascending;
                view.Sort_Criteria_3 = this.Sort_Criteria_3;
                view.Sort_Criteria_3_Ascending = this.Sort_Criteria_3_Ascending;
                view.Filter = (Filter)this.Filter.Clone();
            }
        }

        /// <summary>
        /// Sorts this view and then each subproject's view; PrepareSubviews must have run first, as
        /// the subViews indexer throws for a missing Name.
        /// </summary>
        public void SortAllTasks()
        {
            SortTasks();
            foreach (MPPFile subFile in mFile.GetAllSubprojects().Select(s => s.subFile).ToList())
            {
                subFile.subViews[Name].SortTasks();
            }
        }

        /// <summary>
        /// AllTasks is replaced with a copy of m_allTasksViewsSortFilter as it stands after the
        /// sort.
        /// </summary>
        public void SortTasks()
        {
            SortFunctions sortFunctions = new SortFunctions(ItemsType, mFile);
            sortFunctions.Sort(this);
            AllTasks = (ArrayList)m_allTasksViewsSortFilter.Clone();
        }

        /// <summary>
        /// Filters the subproject views first, in reverse of GetAllSubprojects order, then this
        /// view.
        /// </summary>
        public void FilterAllTasks()
        {
            List<MPPFile> subFiles = mFile.GetAllSubprojects().Select(s => s.subFile).ToList();
            subFiles.Reverse();
            foreach (MPPFile subFile in subFiles)
            {
                subFile.subViews[Name].FilterTasks(true);
            }
            FilterTasks();
        }

        /// <summary>
        /// Filters a copy of AllTasks as Fill does and copies the result into the sort-filter
        /// stage. For a subproject view, each row's parent entry is ParentTask while filtering and
        /// VisibleParentTask afterwards.
        /// </summary>
        public void FilterTasks(bool subproject = false)
        {
            ArrayList temp = (ArrayList)AllTasks.Clone();
            if (subproject)
            {
                foreach (Task t in temp)
                {
                    t.ParentItem[Name] = t.ParentTask;
                }
            }
            if (Highlight)
            {
                ArrayList filtred = Filter.FilterList(temp, Highlight, Name);
                m_allTasksViewsFilter = temp;
                AllItems = temp;
                foreach (Task t in filtred)
                {
                    t.Highlighted.Add(Name);
                }
            }
            else
            {
                m_allTasksViewsFilter = Filter.FilterList(temp, Highlight, Name);
                AllItems = temp;
                // Unlike Fill, this branch removes the highlight mark from every row, not only
                // from the matches.
                foreach (Task t in temp)
                {
                    t.Highlighted.Remove(Name);
                }
            }
            if (subproject)
            {
                foreach (Task t in temp)
                {
                    t.ParentItem[Name] = t.VisibleParentTask;
                }
            }
            m_allTasksViewsSortFilter = (ArrayList)m_allTasksViewsFilter.Clone();
        }

        /// <summary>
        /// Toggles a "Critical Path" bar style by looking only at the last style: if it has that
        /// name it is removed, else a new one is appended, so a same-named style elsewhere in the
        /// list is never seen. BarStyles must not be empty. Every task's link colour is then
        /// recomputed.
        /// </summary>
        public void ToggleCriticalPath()
        {
            BarStyleGanttChart b = (BarStyleGanttChart)this.BarStyles[this.BarStyles.Count - 1];

            string critical_path = "Critical Path";
            if (b.Style_Name == critical_path)
            {
                this.BarStyles.Remove(b);
            }
            else
            {
                BarStyleGanttChart bst = new BarStyleGanttChart(0, 0, 0, 1, 1, 255, 0, 0, 0, DATA_DRAWING, 49, DATA_DRAWING, DATA_DRAWING, DATA_DRAWING,
                    critical_path, 9, 0, 35, 36, 1, true);
                this.BarStyles.Add(bst);
            }

            foreach (Task t in mFile.AllTasks)
            {
                t.SetLinksColor(mFile, Name);
            }
        }

        /// <summary>
        /// Finds the first Gantt bar style named "Task" or text. Its middle colour is set to the
        /// link colour while link colours are recomputed for this view's rows, then set to the bar
        /// colour, and every file task is flagged for a bar refresh. Colours pack as A&lt;&lt;24 +
        /// B&lt;&lt;16 + G&lt;&lt;8 + R, so A 255, R 255, G 0, B 0 gives 0xFF0000FF.
        /// </summary>
        public void SetBarColor(MPPFile mppFile, MPPColor colorBar, MPPColor colorLink, ViewData view, string text)
        {
            BarStyleGanttChart b = view.BarStyles.OfType<BarStyleGanttChart>().FirstOrDefault(item => item.Style_Name == "Task" || item.Style_Name == text);
            if (b != null)
            {
                b.Middle_Color = (colorLink.A << 24) + (colorLink.B << 16) + (colorLink.G << 8) + colorLink.R;

                foreach (Task t in AllTasks)
                {
                    t.SetLinksColor(mppFile, view.Name);
                }
                b.Middle_Color = (colorBar.A << 24) + (colorBar.B << 16) + (colorBar.G << 8) + (colorBar.R);
                foreach (Task t in mppFile.AllTasks)
                {
                    t.BarRefresh = true;
                }
            }
        }

        /// <summary>
        /// Copy of AllTasks without hidden rows; the row indexes taken by the insert, delete, copy
        /// and move methods count positions in this list, not in AllTasks.
        /// </summary>
        public List<Task> GetVisibleTasks()
        {
            List<Task> tasks = new List<Task> ();
            foreach (Task t in AllTasks)
            {
                if (!t.IsHidden)
                {
                    tasks.Add(t);
                }
            }
            return tasks;
        }

        // Fetch all the rows, even those from a subproject
        public ArrayList GetAllTasks()
        {
            ArrayList tasks = new ArrayList();
            // Each row of a loaded subproject is followed by its subview's sort-filter rows,
            // recursively and in that order, minus each subfile's summary task.
            foreach (Task t in AllTasks)
            {
                ProcessTask(t, ref tasks);
            }
            return tasks;
        }

        /// <summary>
        /// In an ungrouped view, each visited row's parent entry for this view is reset to
        /// VisibleParentTask before it is added.
        /// </summary>
        private void ProcessTask(Task task, ref ArrayList list)
        {
            if (HasNoGroup)
            {
                task.ParentItem[Name] = task.VisibleParentTask;
            }
            list.Add(task);
            if (task.IsSubprojectLoaded && task.SubPrjInfo.subFile != null && task.SubPrjInfo.subFile.subViews.ContainsKey(Name))
            {
                foreach (Task t in task.SubPrjInfo.subFile.subViews[Name].m_allTasksViewsSortFilter)
                {
                    if (t.UniqueID != 0)
                    {
                        ProcessTask(t, ref list);
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts the hidden rows among the first index + 1 rows of AllTasks; with index 3 and
        /// only row 1 hidden the loop checks rows 0 to 3 and returns 2. Resource views return index
        /// unchanged.
        /// </summary>
        public int IndexToVisibleIndex(int index)
        {
            int visibleIndex = index;

            if (ItemsType == ClassType.TASK)
            {
                foreach (Task t in AllTasks)
                {
                    if (index-- < 0)
                    {
                        break;
                    }

                    if (t.IsHidden)
                    {
                        visibleIndex--;
                    }
                }
            }

            return visibleIndex;
        }

        /// <summary>
        /// Maps row numbers to rows of AllTasks or AllResources, skipping any out of range; [0, 5,
        /// -1] over three rows gives only row 0.
        /// </summary>
        public ArrayList ConvertIndexToItems(List<int> index)
        {
            ArrayList items = new ArrayList();
            ArrayList temp = ItemsType == ClassType.TASK ? AllTasks : AllResources;

            foreach (int id in index)
            {
                if (id < temp.Count && id >= 0)
                {
                    items.Add(temp[id]);
                }
            }

            return items;
        }

        /// <summary>
        /// Row above the task among the visible rows. Grouped views instead return the last
        /// visible, non-null file task other than the given one. With checkSubproject, a subproject
        /// row is looked up in its own file's view under this Name.
        /// </summary>
        internal Task AboveTask(Task task, bool checkSubproject = false)
        {
            Task aboveTask = null;
            if (!HasNoGroup)
            {
                return LastTask(task);
            }
            if (checkSubproject)
            {
                if (task.IsSubprojectTask)
                {
                    aboveTask = task.ParentFile.subViews[this.Name].AboveTask(task);
                }
                else
                {
                    checkSubproject = false;
                }
            }
            if (!checkSubproject)
            {
                List<Task> tasks = GetVisibleTasks();
                int taskIndex = tasks.IndexOf(task);
                aboveTask = AboveTask(taskIndex, tasks, checkSubproject);
            }
            return aboveTask;
        }

        /// <summary>
        /// Walks up from index - 1 to the first non-null row; if there is none (index 0 included)
        /// the project summary task is returned.
        /// </summary>
        internal Task AboveTask(int index, List<Task> tasks, bool skipExternal = false)
        {
            Task aboveTask = mFile.getTaskByUniqueID(0);
            for (int i = index - 1; i >= 0; i--)
            {
                Task task = tasks[i];
                if (task.IsNull)
                {
                    continue;
                }
                aboveTask = task;
                break;
            }
            return aboveTask;
        }

        /// <summary>
        /// Last task in file order that is not null, not hidden and not excludeTask; when there is
        /// none, the project summary task.
        /// </summary>
        internal Task LastTask(Task excludeTask = null)
        {
            Task lastT = mFile.AllTasks.Cast<Task>().Where(t => !t.IsNull && !t.IsHidden && t != excludeTask).LastOrDefault();
            if (lastT == null)
            {
                lastT = mFile.getTaskByUniqueID(0);
            }
            return lastT;
        }

        /// <summary>
        /// Inserts a row after task inside the subproject's own view; a subproject row is replaced
        /// by its subfile's summary task as the anchor. The new row is flagged as a subproject
        /// task, named "&lt;New Task&gt;" through field 14 unless blank, that view's sort-filter
        /// stage is refreshed, and the file's undo manager is reset.
        /// </summary>
        public Task InsertSubTask(Task task, bool blank = false)
        {
            if (task.IsSubproject)
            {
                task = task.SubPrjInfo.subFile.getTaskByUniqueID(0);
            }
            Task n = null;
            ViewData view = task.ParentFile.subViews[this.Name];
            n = view.InsertTask(task);
            if (n != null)
            {
                n.IsSubprojectTask = true;
            }
            view.m_allTasksViewsSortFilter = (ArrayList)view.AllTasks.Clone();
            if (!blank && n != null)
            {
                n.SetField(14, "<New Task>", true);
            }

            mFile.undoManager.ResetActions();

            return n;
        }

        /// <summary>
        /// Registers one undoable row action, inserts at a visible-row index and renumbers WBS
        /// codes; -1 means no selected row and returns null.
        /// </summary>
        public Task InsertTask(int index)
        {
            if (index == -1)
            {
                return null;
            }
            mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
            List<Task> tasks = GetVisibleTasks();
            Task task = InsertTask(index, tasks);
            mFile.UpdateWBSCode();

            return task;
        }

        /// <summary>
        /// Inserts just below afterTask among the visible rows; if afterTask is not visible,
        /// IndexOf gives -1 and the row goes in at index 0. No undo action is registered here.
        /// </summary>
        public Task InsertTask(Task afterTask)
        {
            List<Task> tasks = GetVisibleTasks();
            int index = tasks.IndexOf(afterTask) + 1;
            Task task = InsertTask(index,  tasks);
            mFile.UpdateWBSCode();
            return task;
        }

        /// <summary>
        /// Registers one row action, then pauses registering while InsertTask(int) runs for each
        /// row; the finally block resumes it even if an insert throws. Each new row gets "&lt;New
        /// Task&gt;" through field 14 unless blank.
        /// </summary>
        public void InsertTasks(int index, int count, bool blank = false)
        {
            if (index == -1)
            {
                return;
            }
            try
            {
                mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
                mFile.undoManager.IsRegisteringPaused = true;
                for (int i = 0; i < count; i++)
                {
                    Task task = InsertTask(index);
                    if (!blank)
                    {
                        task.SetField(14, "<New Task>", true);
                    }
                }
            }
            finally
            {
                mFile.undoManager.IsRegisteringPaused = false;
            }
        }

        /// <summary>
        /// Creates a task at a visible index: either before the row at that index, taking its ID,
        /// or at the end. Parent and level come from the row above, and IDs at or above the new one
        /// move up by one. Returns null for -1, or for 0 while the project summary row is shown.
        /// </summary>
        public Task InsertTask(int index, List<Task> tasks)
        {
            if (index == -1)
            {
                return null;
            }
            // When the project summary is shown it is row 0, and nothing may be inserted above it.
            if (index == 0 && mFile.ProjectHeader.ShowProjectSummaryTask)
            {
                return null;
            }

            // In grouped views, rows under collapsed parents are removed from the index space
            // first.
            if (!HasNoGroup)
            {
                tasks.RemoveAll(t => t.ParentItem.ContainsKey(Name) && t.ParentItem[Name] != null && ((Task)t.ParentItem[Name]).Collapsed);
            }

            // An index past the end first recurses with index - 1, so the gap is filled with new
            // rows: index 5 over 3 rows recurses to 4 and to 3, which appends (4 rows); back at 4
            // it appends again (5 rows), and at 5 once more, returning the last one.
            if (index > tasks.Count)
            {
                InsertTask(index - 1, tasks);
            }

            if (index <= tasks.Count)
            {
                // UniqueID and ID come from the file's counters; ID is replaced by the row's ID
                // when inserting before an existing row.
                Task task = new Task();
                task.ParentFile = mFile;
                task.UniqueID = mFile.TaskUniqueID;
                task.ID = mFile.TaskID;
                task.Created = new MPPDate(mFile, DateTime.Now);

                if (index < tasks.Count)
                {
                    Task at = tasks[index];
                    task.ID = at.ID;

                    // At index 0 (summary row hidden) the new row is level 1 under the summary
                    // task that AboveTask returns.
                    if (index == 0)
                    {
                        Task prevTask = AboveTask(index, tasks);
                        task.OutlineLevel = 1;
                        task.ParentTask = prevTask;
                    }
                    else
                    {
                        Task prevTask = AboveTask(index, tasks);

                        // Under the row above when that row is an expanded summary or the project
                        // summary, otherwise beside it: below an expanded level-2 summary the row
                        // is level 3 under it, below a plain level-2 task it is level 2 with the
                        // same parent.
                        if ((prevTask.Summary.Bool && !prevTask.Collapsed) || prevTask.UniqueID == 0)
                        {
                            task.ParentTask = prevTask;
                            task.OutlineLevel = prevTask.OutlineLevel + 1;
                        }
                        else
                        {
                            task.ParentTask = prevTask.ParentTask;
                            task.OutlineLevel = prevTask.OutlineLevel;
                        }
                    }

                    // Placed before the row at index in both this view's list and the file's list.
                    AllTasks.Insert(AllTasks.IndexOf(at), task);
                    mFile.AllTasks.Insert(mFile.AllTasks.IndexOf(at), task);

                    // Every other task with an ID at or above the new one moves up one, and
                    // VisibleID follows.
                    foreach (Task t in mFile.AllTasks)
                    {
                        if (t.ID >= task.ID && t != task)
                        {
                            t.ID++;
                            t.VisibleID = t.ID;
                        }
                    }
                }
                else
                {
                    // An appended row goes under the parent of the last visible task, or under
                    // that task itself if it has no parent, one level deeper than that parent; a
                    // project summary parent is marked expanded.
                    Task lt = LastTask();
                    AllTasks.Add(task);
                    mFile.AllTasks.Add(task);
                    task.ParentTask = (lt.ParentTask != null) ? lt.ParentTask : lt;
                    task.OutlineLevel = (task.ParentTask.OutlineLevel + 1);
                    if (task.ParentTask.UniqueID == 0)
                    {
                        task.ParentTask.Collapsed = false;
                    }
                }
                // The parent becomes a summary; OutlineLevelOriginal keeps the ungrouped level
                // before group rows are added to it below.
                task.ParentTask.ChildTasks.Add(task);
                task.ParentTask.Summary.Bool = true;

                task.VisibleID = task.ID;
                task.OutlineLevelOriginal = task.OutlineLevel;

                task.InitFields();
                task.Schedule();

                tasks.Add(task);
                // The row is marked null, which AboveTask, LastTask and the outline methods skip;
                // grouped views push its level down by the number of group rows.
                task.SetNull(true);
                if (!HasNoGroup)
                {
                    task.OutlineLevel += Group.Rows.Count;
                }
                mFile.UserActivityHistory.InsertTaskActivity(task.UniqueID);

                return task;
            }

            return null;
        }

        /// <summary>
        /// Inserts a row through the undo-registering InsertTask(int) and fills it from
        /// recurringInfo through numbered fields, with its bar hidden and the recurring flag set.
        /// With oldTask, its outline level, notes and style map are carried over.
        /// </summary>
        public Task InsertRecurringSummaryTask(int index, RecurringTask recurringInfo, Task oldTask = null)
        {
            Task task = InsertTask(index);

            task.SetField(14, recurringInfo.Name, true);
            task.SetField(82, "true", true);
            task.SetField(402, recurringInfo.CalendarName, true);
            task.HideBar = new MPPBool(mFile, true);
            task.Recurring = new MPPBool(mFile, true);
            task.RecurringTask = recurringInfo;
            
            if (oldTask != null)
            {
                task.SetField(85, oldTask.OutlineLevel.ToString(), true);

                if (oldTask.Notes != null)
                {
                    task.SetField(94, oldTask.Notes, true);
                }

                task.Styles = oldTask.Styles;
            }
            
            return task;
        }

        /// <summary>
        /// Inserts one row per date at consecutive indexes from rowIndex, each one level below the
        /// summary, with the given start and duration. Names use a 1-based counter plus nameOffset,
        /// so nameOffset 2 names the first row "Name 3"; the counter comes from IndexOf, so a date
        /// listed twice gets the number of its first occurrence.
        /// </summary>
        public void InsertRecurringSubTasks(Task summaryTask, int rowIndex, ArrayList taskDates, RecurringTask recurringInfo, string duration, int nameOffset = 0)
        {
            int parentLevel = summaryTask.OutlineLevel;
            foreach (DateTime date in taskDates)
            {
                Task task = InsertTask(rowIndex++);

                task.SetField(85, (parentLevel + 1).ToString(), true);
                task.SetField(14, recurringInfo.Name + " " + (taskDates.IndexOf(date) + nameOffset + 1), true);
                task.SetField(82, "true", true);
                task.SetField(402, recurringInfo.CalendarName, true);
                task.SetField(35, date.ToString(), true);
                task.SetField(29, duration, true);
                task.Recurring = new MPPBool(mFile, true);
            }
        }

        /// <summary>
        /// Removes child tasks from the given tasks list.
        /// </summary>
        private static ICollection<Task> FilterChildrenFromTasksList(ICollection<Task> tasks)
        {
            // optimization
            if (tasks.Count <= 1)
                return tasks;
            // use HashSet to speed up the check if a task is child of another task.
            var hsetTasks = new HashSet<Task>(tasks);
            // The result is a HashSet, so the returned order does not follow the input.
            var result = new HashSet<Task>();
            foreach (var t in tasks)
            {
                // now check all parents of current task from the given list.
                bool isChild = true;
                // Walks the parent chain until null or a task that is its own parent; a task with
                // any ancestor in the input is dropped, so {A, A's child B, unrelated C} gives {A,
                // C}.
                var parent = t;
                while (parent != null && parent != parent.ParentTask)
                {
                    parent = parent.ParentTask;
                    if (hsetTasks.Contains(parent))
                    {
                        isChild = false;
                        break;
                    }
                }
                if (isChild)
                    result.Add(t);
            }
            return result;
        }

        /// <summary>
        /// Indents or outdents the top-level selected tasks by setting field 85 to one level more
        /// or less; null rows and tasks under another selected task are removed from the passed
        /// list first. The result is taken from the last task processed: whether its level changed.
        /// </summary>
        private bool ChangeOutlineForTasks(List<Task> tasks, bool outdent)
        {
            bool affectsOrder = false;
            // remove nulls
            tasks.RemoveAll(task => task.IsNull);
            // remove children
            var topTasks = FilterChildrenFromTasksList(tasks);
            if (topTasks.Count == 0)
                return affectsOrder;
            // If all tasks have the same outline level and we are going to do outdent,
            // their levels are lowered first and restored one by one before the new level is set.
            int firstTaskLevel = topTasks.First().OutlineLevel;
            bool needUpdateChildLevels = topTasks.Count > 0 && outdent
                                         && topTasks.All(x => x.OutlineLevel == firstTaskLevel);
            if (needUpdateChildLevels)
                topTasks.All(x => { --x.OutlineLevel; return true; });
            foreach (var task in topTasks)
            {
                if (needUpdateChildLevels)
                    ++task.OutlineLevel;
                // store old outline level
                int oldLevel = task.OutlineLevel;
                if (outdent)
                    task.SetField(85, (oldLevel - 1).ToString(), true);
                else
                    task.SetField(85, (oldLevel + 1).ToString(), true);
                affectsOrder = task.OutlineLevel != oldLevel;
            }
            return affectsOrder;
        }

        /// <summary>
        /// The activity is logged for every given task, including those later dropped as null or
        /// nested, before the levels change.
        /// </summary>
        public bool OutdentTasks(List<Task> tasks)
        {
            mFile.UserActivityHistory.OutdentTasksActivity(tasks.Select(t => t.UniqueID).ToList());
            return ChangeOutlineForTasks(tasks, true);
        }

        /// <summary>
        /// Logs the indent for every given task, then raises the levels of the top-level ones.
        /// </summary>
        public bool IndentTasks(List<Task> tasks)
        {
            mFile.UserActivityHistory.IndentTasksActivity(tasks.Select(t => t.UniqueID).ToList());
            return ChangeOutlineForTasks(tasks, false);
        }

        /// <summary>
        /// Deletes a subproject row through its own file's view, refreshes that view's sort-filter
        /// stage and resets the undo manager; tasks outside subprojects are ignored.
        /// </summary>
        public void DeleteSubTask(Task task)
        {
            if (!task.IsSubprojectTask)
            {
                return; 
            }
            ViewData view = task.ParentFile.subViews[this.Name];
            view.DeleteTask(task);
            view.m_allTasksViewsSortFilter = (ArrayList)view.AllTasks.Clone();

            mFile.undoManager.ResetActions();
        }

        /// <summary>
        /// Deletes a visible row with all its descendants and closes the ID gap: deleting ID 5 with
        /// two children (3 rows) turns ID 8 into 5 and lowers the task counter by 3. The project
        /// summary is never deleted, though the undo action is registered before that check.
        /// </summary>
        public void DeleteTask(int index)
        {
            if (index == -1)
            {
                return;
            }
            mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
            List<Task> tasks = GetVisibleTasks();
            Task task = tasks[index];

            if (task.UniqueID == 0)
            {
                return;
            }

            tasks.Clear();
            tasks.Add(task);

            int deletedTaskCount = 0;
            // DeleteTask(List) replaces the list with the children of the rows it removed, so the
            // loop runs level by level until a level has no children.
            while (tasks.Count > 0)
            {
                deletedTaskCount += DeleteTask(tasks);
            }
            foreach (Task t in mFile.AllTasks)
            {
                if (t.ID >= task.ID)
                {
                    t.ID -= deletedTaskCount;
                    t.VisibleID = t.ID;
                }
            }
            mFile.m_taskID -= deletedTaskCount;

            mFile.UpdateWBSCode();
            mFile.CalculateProject();
        }

        /// <summary>
        /// Same as the index form but for a given task and with no undo registration.
        /// </summary>
        public void DeleteTask(Task task)
        {
            List<Task> tasks = new List<Task>();

            if (task.UniqueID == 0)
            {
                return;
            }

            tasks.Clear();
            tasks.Add(task);

            int deletedTaskCount = 0;
            while (tasks.Count > 0)
            {
                deletedTaskCount += DeleteTask(tasks);
            }
            foreach (Task t in mFile.AllTasks)
            {
                if (t.ID >= task.ID)
                {
                    t.ID -= deletedTaskCount;
                    t.VisibleID = t.ID;
                }
            }
            mFile.m_taskID -= deletedTaskCount;

            mFile.UpdateWBSCode();
            mFile.CalculateProject();
        }

        /// <summary>
        /// Deletes each selected task with its subtree, skipping nulls and the summary task; one
        /// undo action is registered, only once something is deleted. IDs are closed up after each
        /// task, and the schedule is recalculated once at the end.
        /// </summary>
        public void DeleteTasks(ArrayList selectedTasks)
        {
            List<Task> tasks = new List<Task>();

            bool registered = false;
            foreach (Task task in selectedTasks)
            {
                if (task == null || task.UniqueID == 0)
                {
                    continue;
                }
                if (!registered)
                {
                    mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
                    registered = true;
                }

                tasks.Clear();
                tasks.Add(task);

                int deletedTaskCount = 0;
                while (tasks.Count > 0)
                {
                    mFile.UserActivityHistory.DeleteTasksActivity(tasks.Select(t => t.UniqueID).ToList());
                    deletedTaskCount += DeleteTask(tasks);
                }
                foreach (Task t in mFile.AllTasks)
                {
                    if (t.ID >= task.ID)
                    {
                        t.ID -= deletedTaskCount;
                        t.VisibleID = t.ID;
                    }
                }
                mFile.m_taskID -= deletedTaskCount;

                mFile.UpdateWBSCode();
            }
            
            mFile.CalculateProject();

            // Scans from the last row and stops at the first non-null one, so only a trailing run
            // of null rows is collected.
            ArrayList reversedAllTasks = (ArrayList)mFile.AllTasks.Clone();
            reversedAllTasks.Reverse();

            tasks.Clear();
            // Detecting tasks added due to subprojects, like the empty tasks when inserting a new subproject
            foreach (Task task in reversedAllTasks)
            {
                if (!task.IsNull)
                {
                    break;
                }
                
                tasks.Add(task);
            }
            if (tasks.Count > 0)
            {
                // For these rows only the task counter is lowered; no IDs are renumbered.
                int da = DeleteTask(tasks);
                mFile.m_taskID -= da;
            }
        }

        /// <summary>
        /// Removes one level of rows. A row still in either list is removed from both and counted;
        /// a non-null row is also detached from its parent, which stays a summary only while it has
        /// children (the summary task is left as is), and has its fields cleared. The list is then
        /// replaced by all children of these rows. Returns the number removed.
        /// </summary>
        private int DeleteTask(List<Task> tasks)
        {
            int count = 0;
            List<Task> newTasks = new List<Task>();

            foreach (Task task in tasks)
            {
                if (AllTasks.Contains(task) || mFile.AllTasks.Contains(task))
                {
                    count++;

                    AllTasks.Remove(task);
                    mFile.AllTasks.Remove(task);
                }

                if (!task.IsNull)
                {
                    task.ParentTask.ChildTasks.Remove(task);
                    if (task.ParentTask != null && task.ParentTask.UniqueID > 0)
                    {
                        task.ParentTask.Summary.Bool = task.ParentTask.ChildTasks.Count > 0;
                    }

                    task.ClearFields(false);
                }

                newTasks.AddRange(task.ChildTasks.Cast<Task>());
            }

            tasks.Clear();
            tasks.AddRange(newTasks);

            return count;
        }

        /// <summary>
        /// Moves a visible row with its subtree to just after row afterRow, or after the end of
        /// afterRow's subtree when that row is a collapsed summary; -1 means directly under the
        /// project summary. Levels shift to fit the new slot, the parent is re-linked, then IDs,
        /// WBS codes and the schedule are recomputed.
        /// </summary>
        public void MoveTask(int fromRow, int afterRow)
        {
            List<Task> tasks = GetVisibleTasks();

            // With the project summary shown as row 0, nothing may be moved above it.
            if (afterRow == -1 && tasks.Count > 0 && tasks[0].UniqueID == 0)
            {
                return;
            }

            mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
            Task task = tasks[fromRow];
            Task afterTask =  afterRow >= 0 ? tasks[afterRow] : mFile.getTaskByUniqueID(0);
            // The nearest non-null row at or above afterRow, or the summary task when there is
            // none.
            Task aboveTask = AboveTask(afterRow + 1, tasks);
            Task lastTaskInAfter = (afterTask.Summary.Bool && afterTask.Collapsed) ? GetSubTasks(afterTask, true).Last() : afterTask;

            // The summary task cannot move, and a task cannot move into its own subtree; both
            // checks come after the undo action is registered.
            if (task.UniqueID == 0) // Project summary task
            {
                return;
            }

            tasks = GetSubTasks(task, true);

            if (tasks.Contains(afterTask)) // Cannot make a task child of itself
            {
                return;
            }

            mFile.UserActivityHistory.MoveTaskActivity(task.UniqueID, afterTask.UniqueID);

            // RemoveRange needs the subtree to be contiguous after the task in both lists;
            // GetSubTasks returns it in file order. The insert position is looked up after the
            // removal, so it is right whichever side the target lies on.
            mFile.AllTasks.RemoveRange(mFile.AllTasks.IndexOf(task), tasks.Count);
            mFile.AllTasks.InsertRange(mFile.AllTasks.IndexOf(lastTaskInAfter) + 1, tasks);
            AllTasks.RemoveRange(AllTasks.IndexOf(task), tasks.Count);
            AllTasks.InsertRange(AllTasks.IndexOf(lastTaskInAfter) + 1, tasks);

            if (!task.IsNull)
            {
                // Moving a level-3 row below an expanded level-1 summary gives 1 + 1 - 3 = -1, so
                // the row and each of its descendants go up one level.
                int levelDiff = aboveTask.OutlineLevel + ((aboveTask.Summary.Bool && !aboveTask.Collapsed) || aboveTask.UniqueID == 0 ? 1 : 0) - task.OutlineLevel;
                foreach (Task t in tasks)
                {
                    t.OutlineLevel = t.OutlineLevel + levelDiff;
                    t.OutlineLevelOriginal = t.OutlineLevelOriginal + levelDiff;
                }
                // Under the row above when the row now sits a level below it, else beside it.
                Task newParentTask = (aboveTask.OutlineLevel != task.OutlineLevel) ? aboveTask : aboveTask.ParentTask ?? mFile.getTaskByUniqueID(0);
                if (task.ParentTask != newParentTask)
                {
                    task.ParentTask.ChildTasks.Remove(task);
                    newParentTask.ChildTasks.Add(task);
                    task.ParentTask = newParentTask; 
                }
            }

            mFile.ResetIDs();
            mFile.UpdateWBSCode();
            mFile.CalculateProject();
        }

        /// <summary>
        /// Copies and then deletes the same visible index, so the row copied is the row deleted.
        /// </summary>
        public void CutTask(int index)
        {
            if (index == -1)
            {
                return;
            }
            CopyTask(index);
            DeleteTask(index);
        }

        public void CutTasks(ArrayList selectedTasks)
        {
            CopyTasks(selectedTasks);
            DeleteTasks(selectedTasks);
        }

        /// <summary>
        /// Replaces the paste buffer with the row, or with the row and its whole subtree when it is
        /// a collapsed summary; an expanded summary is copied on its own.
        /// </summary>
        public void CopyTask(int index)
        {
            if (index == -1)
            {
                return;
            }
            List<Task> tasks = GetVisibleTasks();
            Task task = tasks[index];
            mFile.PasteTasks.Clear();

            tasks.Clear();
            if (task.Summary.Bool && task.Collapsed)
            {
                tasks = GetSubTasks(task, true);
            }
            else
            {
                tasks.Add(task);
            }
            mFile.PasteTasks.AddRange(tasks);
        }

        /// <summary>
        /// Replaces the paste buffer with the selected rows in selection order, expanding collapsed
        /// summaries to their whole subtree and skipping nulls.
        /// </summary>
        public void CopyTasks(ArrayList selectedTasks)
        {
            mFile.PasteTasks.Clear();
            List<Task> tasks = new List<Task>();
            foreach (Task task in selectedTasks)
            {
                if (task != null)
                {
                    if (task.Summary.Bool && task.Collapsed)
                    {
                        tasks.AddRange(this.GetSubTasks(task, true));
                    }
                    else
                    {
                        tasks.Add(task);
                    }
                }
            }
            mFile.PasteTasks.AddRange(tasks);
        }

        /// <summary>
        /// Inserts one row per buffered task from index on and fills each from its source; the
        /// buffer is emptied only when all succeed. Registering is paused after the first insert,
        /// so the later inserts and field sets run while paused; the finally block resumes it.
        /// </summary>
        public void PasteTask(int index)
        {
            if (!mFile.HasPasteTasks())
            {
                return;
            }
            try
            {
                Task prevTask = null;
                foreach (Task sourceTask in mFile.PasteTasks)
                {
                    Task destTask = InsertTask(index++);
                    mFile.undoManager.IsRegisteringPaused = true;

                    SetTaskPasteData(sourceTask, destTask, prevTask);

                    // The previous source is kept so that level differences between consecutive
                    // sources carry over to the pasted rows.
                    prevTask = sourceTask;
                }

                mFile.PasteTasks.Clear();
            }
            finally
            {
                mFile.undoManager.IsRegisteringPaused = false;
            }
        }

        /// <summary>
        /// Copies name, constraint, calendar, notes, duration, resource names and predecessors
        /// through numbered fields. From the second row on, the level is the new row's level plus
        /// the source's step from the previous source: sources at levels 2 then 3 put the second
        /// pasted row one level deeper than where it was inserted.
        /// </summary>
        internal void SetTaskPasteData(Task sourceTask, Task destTask, Task prevTask)
        {
            if (prevTask != null)
            {
                destTask.SetField(85, (destTask.OutlineLevel + sourceTask.OutlineLevel - prevTask.OutlineLevel).ToString(), true);
            }

            destTask.SetField(14, sourceTask.Name, true);
            destTask.SetField(18, sourceTask.ConstraintDate.Date.ToString("o"), true);
            destTask.SetField(17, sourceTask.ConstraintType.Type.ToString(), true);
            if (sourceTask.TaskCalendar != null)
            {
                destTask.SetField(402, sourceTask.TaskCalendar.Name, true);
            }
            if (!string.IsNullOrEmpty(sourceTask.Notes))
            {
                destTask.SetField(94, sourceTask.Notes, true);
            }
            
            destTask.SetField(29, sourceTask.Duration.ToString(), true);
            destTask.SetField(49, sourceTask.ResourceNames.ToString(), true);
            destTask.SetField(47, sourceTask.Predecessors.ToString(), true);
        }

        /// <summary>
        /// Collects the task and all its descendants in file order, with the task first. Children
        /// of null rows are not followed.
        /// </summary>
        internal List<Task> GetSubTasks(Task task, bool includeParent)
        {
            List<Task> allTasks = new List<Task>();
            List<Task> tasks = new List<Task>();

            tasks.Add(task);
            while (tasks.Count > 0)
            {
                GetSubTasks(tasks, allTasks);
            }
            // Gathering is breadth-first, so sorting by position in mFile.AllTasks restores row
            // order and puts the task itself first, which lets includeParent false drop index 0.
            allTasks = allTasks.OrderBy(t => mFile.AllTasks.IndexOf(t)).ToList();
            if (!includeParent)
            {
                allTasks.RemoveAt(0);
            }
            return allTasks;
        }

        /// <summary>
        /// One breadth-first step: records the current level and replaces it with the children of
        /// its non-null rows.
        /// </summary>
        internal void GetSubTasks(List<Task> tasks, List<Task> allTasks)
        {
            List<Task> newTasks = new List<Task>();
            foreach (Task task in tasks)
            {
                allTasks.Add(task);

                if (!task.IsNull)
                {
                    newTasks.AddRange(task.ChildTasks.Cast<Task>());
                }
            }

            tasks.Clear();
            tasks.AddRange(newTasks);
        }

        /// <summary>
        /// With merged resources, except on the resource graph, returns the merged set after
        /// calculating each one, and its rollups when asked; otherwise the file's own resources in
        /// file order.
        /// </summary>
        public ArrayList GetAllResources(bool refreshRollup=false)
        {
            ArrayList resources = new ArrayList();
            if (mFile.AllResourcesMerged != null && ScreenType != ScreenTypes.RESOURCE_GRAPH)
            {
                foreach (Resource r in mFile.AllResourcesMerged.Values)
                {
                    r.Calculate();
                    if (refreshRollup)
                    {
                        r.CalculateRollups(true);
                    }
                    resources.Add(r);
                }
            }
            else
            {
                resources.AddRange(mFile.AllResources);
            }
            return resources;
        }

        /// <summary>
        /// Typed copy of AllResources with nothing left out; every entry must be a Resource, or the
        /// foreach cast throws.
        /// </summary>
        public List<Resource> GetVisibleResources()
        {
            List<Resource> resources = new List<Resource>();
            foreach (Resource r in AllResources)
            {
                resources.Add(r);
            }

            return resources;
        }

        /// <summary>
        /// Registers an undo action, inserts at a visible index and logs the activity when a
        /// resource was created; -1 means no selected row.
        /// </summary>
        public Resource InsertResource(int index)
        {
            if (index == -1)
            {
                return null;
            }
            mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
            List<Resource> resources = GetVisibleResources();
            Resource resource = InsertResource(index, resources);
            if (resource != null)
            {
                mFile.UserActivityHistory.InsertResourceActivity(resource.UniqueID);
            }

            return resource;
        }

        /// <summary>
        /// Merge mode inserts into the merged set across files; otherwise the file's own list is
        /// used directly.
        /// </summary>
        private Resource InsertResource(int index, List<Resource> resources)
        {
            if (!mFile._MergeResources)
            {
                return InsertResourceSimple(index, resources);
            }
            return InsertResourceMerge(index, resources);
        }

        /// <summary>
        /// Builds a resource in this file with the next free "&lt;New Resource n&gt;" name and
        /// merges it; the merged entry is what the view lists and returns, the plain one goes into
        /// mFile.AllResources. Inserting before a row shifts merged IDs at or above that ID and
        /// sets each UniqueID, and its children's IDs, to the merged ID.
        /// </summary>
        private Resource InsertResourceMerge(int index, List<Resource> resources)
        {
            if (!HasNoGroup)
            {
                resources.RemoveAll(r => r.ParentItem.ContainsKey(Name) && r.ParentItem[Name] != null && ((Resource)r.ParentItem[Name]).Collapsed);
            }

            if (index > resources.Count)
            {
                // Past the end, rows are appended one by one through recursion, as in InsertTask.
                InsertResource(index - 1, resources);
            }
            if (index <= resources.Count)
            {
                Resource resource = new Resource();

                resource.ParentFile = mFile;
                resource.InitFields();
                resource.Schedule(true);
                resource.Created = new MPPDate(mFile, DateTime.Now);
                resource.UniqueID = mFile.ResourceUniqueID;
                resource.ID = mFile.ResourceID;
                resource.Name = GetNextResourceName();

                // A null merge result ends the insert before either list is changed.
                Resource mResource = mFile.MergeResource(resource, false);
                if (mResource == null)
                {
                    return null;
                }

                if (index < resources.Count)
                {
                    Resource at = resources[index];
                    mResource.ID = at.ID;
                    AllResources.Insert(AllResources.IndexOf(at), mResource);

                    // Position in this file's own list that matches the view position; see
                    // GetResourceIndex.
                    int i = GetResourceIndex(mFile, index, resources);

                    mFile.AllResources.Insert(i, resource);

                    foreach (Resource r in mFile.AllResourcesMerged.Values)
                    {
                        if (r.ID >= mResource.ID && r != mResource)
                        {
                            r.ID++;
                        }
                        r.UniqueID = r.ID;
                        foreach (Resource c in r.Children)
                        {
                            c.UniqueID = c.ID = r.ID;
                        }
                    }
                }
                else
                {
                    AllResources.Add(mResource);
                    mFile.AllResources.Add(resource);
                }

                resources.Add(resource);
                return mResource;
            }
            return null;
        }

        /// <summary>
        /// Inserts before the row at index, taking its ID and moving the later IDs up by one, or
        /// appends; fields are initialised and scheduled after placement. UniqueIDs are left as
        /// assigned.
        /// </summary>
        private Resource InsertResourceSimple(int index, List<Resource> resources)
        {
            if (index > resources.Count)
            {
                InsertResource(index - 1, resources);
            }
            if (index <= resources.Count)
            {
                Resource resource = new Resource();
                resource.ParentFile = mFile;
                resource.UniqueID = mFile.ResourceUniqueID;
                resource.ID = mFile.ResourceID;
                resource.Created = new MPPDate(mFile, DateTime.Now);

                if (index < resources.Count)
                {
                    Resource at = resources[index];
                    resource.ID = at.ID;
                    AllResources.Insert(AllResources.IndexOf(at), resource);
                    mFile.AllResources.Insert(mFile.AllResources.IndexOf(at), resource);

                    foreach (Resource r in mFile.AllResources)
                    {
                        if (r.ID >= resource.ID && r != resource)
                        {
                            r.ID++;
                        }
                    }
                }
                else
                {
                    AllResources.Add(resource);
                    mFile.AllResources.Add(resource);
                }

                resource.InitFields();
                resource.Schedule(true);
                resources.Add(resource);

                return resource;
            }
            return null;
        }

        /// <summary>
        /// Finds where a resource inserted at viewIndex of the merged view goes in file's own list:
        /// after the nearest row above that has a child from this file, else 0. Rows [A, B, C]
        /// where only A has a child here, with viewIndex 2, give A's child's index + 1; viewIndex
        /// past the end gives Count.
        /// </summary>
        private int GetResourceIndex(MPPFile file, int viewIndex, List<Resource> viewRes)
        {
            int resIndex = 0;
            if (viewIndex <= 0)
            {
                resIndex = 0;
            }
            else if (viewIndex >= viewRes.Count)
            {
                resIndex = file.AllResources.Count;
            }
            else
            {
                viewRes = viewRes.GetRange(0, viewIndex);
                viewRes.Reverse();

                foreach (Resource res in viewRes)
                {
                    Resource r = res.Children.Where(c => c.ParentFile == file).FirstOrDefault();
                    if (r != null)
                    {
                        resIndex = file.AllResources.IndexOf(r) + 1;
                        break;
                    }
                }
            }
            return resIndex;
        }

        /// <summary>
        /// Inserts count resources at index under one undo action; outside merge mode each gets the
        /// placeholder name through field 1, as merge mode already named it. Null results are left
        /// out of the returned list.
        /// </summary>
        public List<Resource> InsertResources(int index, int count)
        {
            List<Resource> resources = new List<Resource>();

            if (index == -1)
            {
                return resources;
            }
            try
            {
                mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
                mFile.undoManager.IsRegisteringPaused = true;
                for (int i = 0; i < count; i++)
                {
                    Resource resource = InsertResource(index);
                    if (resource != null)
                    {
                        resources.Add(resource);
                        if (!mFile._MergeResources)
                        {
                            resource.SetField(1, "<New Resource>");
                        }
                    }
                }
            }
            finally
            {
                mFile.undoManager.IsRegisteringPaused = false;
            }

            return resources;
        }

        /// <summary>
        /// Lowest n from 1 whose "&lt;New Resource n&gt;" is not a merged-resource key; with 1 and
        /// 2 taken it gives "&lt;New Resource 3&gt;". AllResourcesMerged must not be null.
        /// </summary>
        private string GetNextResourceName()
        {
            int i = 1;
            string name = "";
            do
            {
                name = "<New Resource " + (i).ToString() + ">";
                i++;
            } while (mFile.AllResourcesMerged.ContainsKey(name));
            return name;
        }

        /// <summary>
        /// Deletes the visible row from both lists and closes the ID gap: deleting ID 4 turns 5
        /// into 4 and lowers the resource counter by one.
        /// </summary>
        public void DeleteResource(int index)
        {
            if (index == -1)
            {
                return;
            }
            mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
            List<Resource> resources = GetVisibleResources();
            Resource resource = resources[index];
            AllResources.Remove(resource);
            mFile.AllResources.Remove(resource);
            foreach (Resource r in mFile.AllResources)
            {
                if (r.ID >= resource.ID)
                {
                    r.ID--;
                }
            }
            mFile.m_resourceID--;
            resource.ClearFields();
        }

        /// <summary>
        /// Merge mode removes the merged entry and its per-file children; otherwise only this
        /// file's resources.
        /// </summary>
        public void DeleteResources(ArrayList selectedResources)
        {
            if (mFile._MergeResources)
            {
                DeleteResourcesMerge(selectedResources);
                return;
            }
            DeleteResourcesSimple(selectedResources);
        }

        /// <summary>
        /// For each selected merged resource: logs it, removes it from the view and the merged set,
        /// lowers the counter, renumbers the remaining merged IDs (UniqueID and children follow),
        /// then removes and clears its per-file children in their own files. One undo action is
        /// registered, on the first non-null entry.
        /// </summary>
        public void DeleteResourcesMerge(ArrayList selectedResources)
        {
            bool registered = false;
            foreach (Resource resource in selectedResources)
            {
                if (resource == null)
                {
                    continue;
                }
                if (!registered)
                {
                    mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
                    registered = true;
                }
                resource.m_file.UserActivityHistory.DeleteResourcesActivity(new List<int> { resource.UniqueID });
                AllResources.Remove(resource);
                mFile.m_resourceID--;
                resource.ClearFields();

                mFile.AllResourcesMerged.Remove(resource.Name);
                foreach (Resource r in mFile.GetAllResources())
                {
                    if (r.ID >= resource.ID)
                    {
                        r.ID--;
                    }
                    r.UniqueID = r.ID;
                    foreach (Resource c in r.Children)
                    {
                        c.UniqueID = c.ID = r.ID;
                    }
                }
                foreach (Resource c in resource.Children)
                {
                    c.m_file.AllResources.Remove(c);
                    c.ClearFields();
                }
            }
        }

        /// <summary>
        /// Removes each selected resource from both lists, moves later IDs down by one and lowers
        /// the counter; one undo action is registered, on the first non-null entry.
        /// </summary>
        public void DeleteResourcesSimple(ArrayList selectedResources)
        {
            bool registered = false;
            foreach (Resource resource in selectedResources)
            {
                if (resource == null)
                {
                    continue;
                }
                if (!registered)
                {
                    mFile.undoManager.RegisterAction(UndoRedo.ActionType.Row);
                    registered = true;
                }
                resource.m_file.UserActivityHistory.DeleteResourcesActivity(new List<int> { resource.UniqueID });
                AllResources.Remove(resource);
                mFile.AllResources.Remove(resource);
                foreach (Resource r in mFile.AllResources)
                {
                    if (r.ID >= resource.ID)
                    {
                        r.ID--;
                    }
                }
                mFile.m_resourceID--;
                resource.ClearFields();
            }
        }

        /// <summary>
        /// Replaces the resource paste buffer with the visible row at index.
        /// </summary>
        public void CopyResource(int index)
        {
            if (index == -1)
            {
                return;
            }
            mFile.PasteResources.Clear();
            List<Resource> resources = GetVisibleResources();
            Resource resource = resources[index];
            resources.Clear();
            resources.Add(resource);
            mFile.PasteResources.AddRange(resources);
        }

        /// <summary>
        /// Replaces the resource paste buffer with the non-null selected resources, in selection
        /// order.
        /// </summary>
        public void CopyResources(ArrayList selectedResources)
        {
            mFile.PasteResources.Clear();
            List<Resource> resources = new List<Resource>();
            foreach (Resource resource in selectedResources)
            {
                if (resource != null)
                {
                    resources.Add(resource);
                }
            }
            mFile.PasteResources.AddRange(resources);
        }

        /// <summary>
        /// Inserts one resource per buffered source from index on and copies the source's data into
        /// it; registering is paused after the first insert and resumed in finally, and the buffer
        /// is emptied on success.
        /// </summary>
        public void PasteResource(int index)
        {
            if (!mFile.HasPasteResources())
            {
                return;
            }
            try
            {
                foreach (Resource sourceResource in mFile.PasteResources)
                {
                    Resource destResource = InsertResource(index++);
                    mFile.undoManager.IsRegisteringPaused = true;

                    SetResourcePasteData(sourceResource, destResource);
                }

                mFile.PasteResources.Clear();
            }
            finally
            {
                mFile.undoManager.IsRegisteringPaused = false;
            }
        }

        /// <summary>
        /// Copies name (when not empty), group, code, initials, material label, type, base calendar
        /// when the source has a calendar, notes, cost per use and standard rate through numbered
        /// fields.
        /// </summary>
        internal void SetResourcePasteData(Resource sourceResource, Resource destResource)
        {
            if (!string.IsNullOrEmpty(sourceResource.Name))
            {
                destResource.SetField(1, sourceResource.Name);
            }
            destResource.SetField(3, sourceResource.Group);
            destResource.SetField(10, sourceResource.Code);
            destResource.SetField(2, sourceResource.Initials);
            destResource.SetField(299, sourceResource.MaterialLabel);
            destResource.SetField(300, sourceResource.Type.ToString());
            if (sourceResource.ResourceCalendar != null)
            {
                destResource.SetField(5, sourceResource.BaseCalendar);
            }
            if (!string.IsNullOrEmpty(sourceResource.Notes))
            {
                destResource.SetField(28, sourceResource.Notes);
            }
            
            destResource.SetField(18, sourceResource.CostPerUse.ToString());
            destResource.SetField(6, sourceResource.StandardRate.ToString());
        }

        /// <summary>
        /// Copies and then deletes the same visible index.
        /// </summary>
        public void CutResource(int index)
        {
            if (index == -1)
            {
                return;
            }
            CopyResource(index);
            DeleteResource(index);
        }

        /// <summary>
        /// Copies the selection to the paste buffer, then deletes it.
        /// </summary>
        public void CutResources(ArrayList selectedResources)
        {
            CopyResources(selectedResources);
            DeleteResources(selectedResources);
        }

        /// <summary>
        /// Set only inside the assembly; GetSaveID compares format-file views' EnglishName with
        /// EnName.
        /// </summary>
        public string EnglishName { get; internal set; }

        /// <summary>
        /// Entry point for writing this view's settings back into the file.
        /// </summary>
        internal void SetData()
        {
            AddViewVar2Data();
        }
        /// <summary>
        /// Rewrites this view's DATA_VIEW record, patching the field records each screen type uses,
        /// writes it back and shifts the meta offsets. Gantt charts then rebuild the DATA_RTF
        /// record from the header, footer and legend texts, and timelines the DATA_XML record.
        /// Other screen types get their DATA_VIEW record written back unchanged.
        /// </summary>
        internal void AddViewVar2Data()
        {
            // Get the data from the file.
            byte[] d = GetViewVarData(DATA_VIEW);

            if (ScreenType == ScreenTypes.GANTT_CHART)
            {
                // Field records a Gantt chart carries; each SetVarField call can resize d, so they
                // run in place on the same buffer.
                SetVarField(ref d, PRINT_SETTINGS);
                SetVarField(ref d, SPLIT_AND_SORT);
                SetVarField(ref d, FORMAT_STYLES_AND_LAYOUT);
                SetVarField(ref d, TABLE);
                SetVarField(ref d, GROUP);
                SetVarField(ref d, TEXT_STYLES_EX);
                SetVarField(ref d, BAR_STYLES_EX);
                SetVarField(ref d, PROGRESS_LINES);
            }

            if (ScreenType == ScreenTypes.TASK_SHEET || ScreenType == ScreenTypes.RESOURCE_SHEET)
            {
                SetVarField(ref d, SPLIT_AND_SORT);
                SetVarField(ref d, FORMAT_STYLES_AND_LAYOUT);
                SetVarField(ref d, TABLE);
                SetVarField(ref d, GROUP);
                SetVarField(ref d, TEXT_STYLES_EX);
            }

            if (ScreenType == ScreenTypes.CALENDAR)
            {
                SetVarField(ref d, SPLIT_AND_SORT);
                SetVarField(ref d, FORMAT_STYLES_AND_LAYOUT);
            }

            if (ScreenType == ScreenTypes.TIMELINE)
            {
                SetVarField(ref d, TIMELINE_DATA);
            }

            // Update the modified file.
            SetViewVarData(d, true);
            // Updating the Meta
            SetViewVarMeta();

            if (ScreenType == ScreenTypes.GANTT_CHART)
            {
                d = GetViewVarData(DATA_RTF);
                SetVarRtf(ref d);
                SetViewVarData(d, false);
                SetViewVarMeta();
            }
            
            // Sheets and the calendar write the same DATA_VIEW bytes once more, this time without
            // adding the size change to their first two ints.
            if (ScreenType == ScreenTypes.CALENDAR || ScreenType == ScreenTypes.TASK_SHEET || ScreenType == ScreenTypes.RESOURCE_SHEET)
            {
                SetViewVarData(d, false);
                SetViewVarMeta();
            }
            
            if (ScreenType == ScreenTypes.TIMELINE)
            {
                d = GetViewVarData(DATA_XML);
                SetVarXml(ref d);
                SetViewVarData(d, false);
                SetViewVarMeta();
            }
        }
        
        /// <summary>
        /// Adds the last size change to the int at byte DATA_RTF of the meta entry and to each
        /// 12-byte entry's offset, from byte 28 on, that lies past the rewritten record. A record
        /// at 1000 grown by 8 bytes moves an entry pointing at 1500 to 1508. Must follow
        /// SetViewVarData, whose offset and change it uses.
        /// </summary>
        internal void SetViewVarMeta()
        {
            string fileName = "CV_iew";
            string entryName = "VarMeta";

            byte[] b = mFile.GetDocumentEntry(2, fileName, entryName);
            MPPUtility.IntAdd(b, DATA_RTF, this.var2DataDiff);

            for (int i = 28; i < b.Length; i += 12)
            {
                if (MPPUtility.getInt(b, i) > this.var2DataOffset)
                {
                    MPPUtility.IntAdd(b, i, this.var2DataDiff);
                }
            }

            mFile.SetDocumentEntry(2, fileName, entryName, b);
        }

        /// <summary>
        /// State shared by GetViewVarData, SetViewVarData and SetViewVarMeta, which must run in
        /// that order for one record: offset of the record's length prefix, its current size, and
        /// the last byte change.
        /// </summary>
        private int var2DataOffset;
        private int var2DataSize;
        private int var2DataDiff;

        /// <summary>
        /// Reads the record of this view (ID from GetSaveID) and the given type from the view
        /// storage, remembering where it starts and how long it is for the write that follows.
        /// </summary>
        internal byte[] GetViewVarData(int type)
        {
            byte[] data;

            int id = GetSaveID();
            string fileName = "CV_iew";

            VarMeta varMeta = new VarMeta(new DocumentInputStream(mFile.GetDocumentEntry("2", fileName, "VarMeta")), 12);
            Var2Data varData = new Var2Data(varMeta, new DocumentInputStream(mFile.GetDocumentEntry("2", fileName, "Var2Data")));

            var2DataOffset = varMeta.getOffset(id, type);
            data = varData.getArray(id, type);
            var2DataSize = data.Length;

            return data;
        }

        /// <summary>
        /// Splices data in place of the old record: the bytes before the offset, a new 4-byte
        /// length, the data, then everything after the old record. With setSize the first two ints
        /// of data get the size change added. A 1000-byte entry with a 200-byte record at 100
        /// replaced by 224 bytes becomes 1024 bytes, diff 24, the tail moving from 304 to 328.
        /// </summary>
        internal void SetViewVarData(byte[] data, bool setSize)
        {
            string fileName = "CV_iew";
            string entryName = "Var2Data";

            byte[] oldData = mFile.GetDocumentEntry(2, fileName, entryName);

            byte[] newData = new byte[oldData.Length - var2DataSize + data.Length];
            var2DataDiff = newData.Length - oldData.Length;

            // The length prefix is written first; the head copy below stops at the offset and does
            // not overwrite it.
            MPPUtility.setInt(newData, var2DataOffset, data.Length);
            if (setSize)
            {
                MPPUtility.IntAdd(data, 0, var2DataDiff);
                MPPUtility.IntAdd(data, 4, var2DataDiff);
            }

            Array.Copy(oldData, 0, newData, 0, var2DataOffset);
            Array.Copy(data, 0, newData, var2DataOffset + 4, data.Length);
            Array.Copy(oldData, var2DataOffset + var2DataSize + 4, newData, var2DataOffset + data.Length + 4, oldData.Length - var2DataOffset - var2DataSize - 4);
            // The entry now has the new size, so writing the same data again changes nothing.
            var2DataSize = data.Length;

            mFile.SetDocumentEntry(2, fileName, entryName, newData);
        }

        /// <summary>
        /// Walks records from header: each has a 12-byte head whose first int is the body size,
        /// rounded up to even, and whose second is the key. Returns a copy of the body of the
        /// record with key, or an empty array when the end is reached first. With header 16 and a
        /// first body of 5 bytes, the next head is at 16 + 12 + 6 = 34.
        /// </summary>
        internal byte[] getData(byte[] data, int key, int header)
        {
            byte[] item = new byte[0];

            int p = header;
            int i = 0;
            int size = -12;
            while (i != key)
            {
                p += 12 + size;
                if (p == data.Length)
                    break;

                size = MPPUtility.getInt(data, p);
                if (size % 2 == 1)
                    size++;

                i = MPPUtility.getInt(data, p + 4);
                MPPUtility.getInt(data, p + 8);
            }

            if (i == key)
            {
                item = new byte[size];
                Array.Copy(data, p + 12, item, 0, item.Length);
            }

            return item;
        }

        /// <summary>
        /// Same walk as getData but without an end check, so the key must exist (addKey creates
        /// it). The new length goes into the head when it differs, and the body is resized to the
        /// new value's length rounded up to even. Returns the byte change: an old body of 6 and a
        /// 9-byte value give 10 - 6 = 4.
        /// </summary>
        internal int replaceData(ref byte[] data, int key, int header, byte[] newValue)
        {
            int pos = header;
            int i = 0;
            int size = -12;
            while (i != key)
            {
                pos += 12 + size;

                size = MPPUtility.getInt(data, pos);
                if (size % 2 == 1)
                    size++;

                i = MPPUtility.getInt(data, pos + 4);
                MPPUtility.getInt(data, pos + 8);
            }

            int oldLen = size;
            int newLen = newValue.Length;

            if (oldLen != newLen)
            {
                MPPUtility.setInt(data, pos, newLen);
            }

            if (newLen % 2 == 1)
                newLen++;
            
            int Diff = newLen - oldLen;

            byte[] newData = new byte[data.Length + Diff];

            Array.Copy(data, newData, pos + 12);
            Array.Copy(data, pos + 12 + oldLen, newData, pos + 12 + newLen, newData.Length - pos - 12 - newLen);
            Array.Copy(newValue, 0, newData, pos + 12, newValue.Length);
            data = newData;
            return Diff;
        }

        /// <summary>
        /// Appends a 12-byte head with the key and 1 in its third int, size 0, and adds 1 to the
        /// int at byte 12 of the header; replaceData then finds this empty record and fills it.
        /// </summary>
        internal void addKey(ref byte[] data, int key)
        {
            byte[] newData = new byte[data.Length + 12];
            int pos = data.Length;
            MPPUtility.setInt(newData, pos + 4, key);
            MPPUtility.setInt(newData, pos + 8, 1);

            MPPUtility.IntAdd(data, 12, 1);

            System.Array.Copy(data, newData, pos);
            data = newData;
        }

        /// <summary>
        /// Reads one field record of the DATA_VIEW block (records start after a 16-byte header),
        /// overwrites parts of it from this view's settings at fixed offsets, and writes it back
        /// when non-empty. A missing record comes back empty; only the style and progress-line
        /// cases add a key for it.
        /// </summary>
        internal void SetVarField(ref byte[] data, int field)
        {
            int VarFieldHeader = 16;
            byte[] newData = getData(data, field, VarFieldHeader);

            switch (field)
            {
                case PRINT_SETTINGS:
                    MPPUtility.setByte(newData, 24, (byte)LegendType);
                    MPPUtility.setByte(newData, 26, (byte)(IsLandscape ? 0 : 1));
                    MPPUtility.setShort(newData, 964, (short)PaperSizeRawKind);
                    MPPUtility.setInt(newData, 38, AdjustTo);
                    MPPUtility.setByte(newData, 27, (byte)(IsScaledToAdjust ? 0 : 1));
                    MPPUtility.setShort(newData, 34, (short)FitToXPagesWide);
                    MPPUtility.setShort(newData, 36, (short)FitByYTall);
                    MPPUtility.setByte(newData, 25, (byte)(BordersAroundEveryPage ? 1 : 0));
                    MPPUtility.setByte(newData, 32, (byte)PrintFirstXColumns);
                    MPPUtility.setByte(newData, 28, (byte)(PrintAllSheetColumns ? 1 : 0));
                    MPPUtility.setByte(newData, 29, (byte)(PrintFirstColumns ? 1 : 0));
                    MPPUtility.setByte(newData, 30, (byte)(PrintBlankPages ? 1 : 0));
                    MPPUtility.setByte(newData, 31, (byte)(PrintNotes ? 1 : 0));
                    break;
                
                // Sort criteria start at byte 6; the split position is stored only for Gantt
                // charts.
                case SPLIT_AND_SORT:
                    SetSort(newData, 6);
                    if (ScreenType == ScreenTypes.GANTT_CHART)
                        MPPUtility.setShort(newData, 35, (short)this.Split);
                    break;
                
                // Sort criteria from byte 0, then one 32-byte slot per text style from byte 26, so
                // style 2 starts at 26 + 64 = 90.
                case FORMAT_STYLES_AND_LAYOUT:
                    int @short = 0;
                    SetSort(newData, @short);

                    int shortPerValue = 32;
                    int offset = 26;

                    for (int i = 0; i < this.TextStyles.Length; i++)
                    {
                        SetTextStyle(newData, i * shortPerValue + offset, this.TextStyles[i]);
                    }

                    // Gantt charts also store timescale tiers, gridlines, layout flags and bar
                    // styles; the top tier's bytes lie far from the middle and bottom tiers, at
                    // 41311 to 41315.
                    if (ScreenType == ScreenTypes.GANTT_CHART)
                    {
                        MPPUtility.setByte(newData, 41311, (byte)Timescale.TopTier.Units);
                        MPPUtility.setByte(newData, 1152, (byte)Timescale.MiddleTier.Units);
                        MPPUtility.setByte(newData, 1154, (byte)Timescale.BottomTier.Units);

                        MPPUtility.setByte(newData, 41313, (byte)Timescale.TopTier.Count);
                        MPPUtility.setByte(newData, 1156, (byte)Timescale.MiddleTier.Count);
                        MPPUtility.setByte(newData, 1158, (byte)Timescale.BottomTier.Count);

                        MPPUtility.setByte(newData, 41315, (byte)Timescale.TopTier.Label);
                        MPPUtility.setByte(newData, 1160, (byte)Timescale.MiddleTier.Label);
                        MPPUtility.setByte(newData, 1162, (byte)Timescale.BottomTier.Label);

                        MPPUtility.setByte(newData, 1168, (byte)(Timescale.Show == 1 ? 1 : 0));
                        MPPUtility.setByte(newData, 41263, (byte)(Timescale.Show == 1 ? 1 : 0));
                        MPPUtility.setByte(newData, 41351, (byte)(Timescale.Show == 3 ? 0 : 1));
                        MPPUtility.setByte(newData, 41255, (byte)Timescale.Show);
                        MPPUtility.setInt(newData, 2223, (int)Timescale.Color);
                        MPPUtility.setShort(newData, 1180, (short)Timescale.Size);
                        MPPUtility.setUnicode(newData, 1422, Timescale.CalendarName);

                        // Bar styles: count at 2243 and count - 1 at 2245, then 195-byte slots
                        // from 2255, so the third style starts at 2255 + 390 = 2645.
                        shortPerValue = 195;
                        offset = 2243;
                        int nbBarStyles = BarStyles.Count;
                        MPPUtility.setByte(newData, offset, (byte)nbBarStyles);
                        MPPUtility.setByte(newData, offset + 2, (byte)(nbBarStyles - 1));
                        offset += 12;
                        for (int i = 0; i < BarStyles.Count; i++)
                        {
                            SetBarStyle(newData, i * shortPerValue + offset, (BarStyleGanttChart)BarStyles[i]);
                        }

                        MPPUtility.setByte(newData, 2236, (byte)GLayout.LinkType);
                        MPPUtility.setByte(newData, 2247, (byte)GLayout.DateFormatType);

                        // Bar height is stored as its index in BarHeightList: height 12 is index
                        // 3.
                        MPPUtility.setByte(newData, 2244, (byte)Array.FindIndex(BarHeightList, entry => entry == GLayout.BarHeight));
                        MPPUtility.setByte(newData, 2251, (byte)(GLayout.AllwaysRollup ? 1 : 0));
                        MPPUtility.setByte(newData, 2253, (byte)(GLayout.HideRollup ? 1 : 0));
                        MPPUtility.setByte(newData, 2239, (byte)(GLayout.RoundBars ? 1 : 0));
                        MPPUtility.setByte(newData, 2241, (byte)(GLayout.ShowSplit ? 1 : 0));
                        MPPUtility.setByte(newData, 2237, (byte)(GLayout.ShowDrawings ? 1 : 0));

                        // Each gridline gets a type byte and a colour int; those with an interval
                        // also get the interval, a second type and a second colour.
                        MPPUtility.setByte(newData, 860, (byte)GGridlines.GanttRows.Type);
                        MPPUtility.setInt(newData, 847, (int)GGridlines.GanttRows.Color);
                        MPPUtility.setByte(newData, 861, (byte)GGridlines.GanttRows.SInterval);
                        MPPUtility.setByte(newData, 862, (byte)GGridlines.GanttRows.SType);
                        MPPUtility.setInt(newData, 863, (int)GGridlines.GanttRows.SColor);

                        MPPUtility.setByte(newData, 890, (byte)GGridlines.BarRows.Type);
                        MPPUtility.setInt(newData, 877, (int)GGridlines.BarRows.Color);

                        MPPUtility.setByte(newData, 800, (byte)GGridlines.MiddleTierColumn.Type);
                        MPPUtility.setInt(newData, 787, (int)GGridlines.MiddleTierColumn.Color);
                        MPPUtility.setByte(newData, 830, (byte)GGridlines.BottomTierColumn.Type);
                        MPPUtility.setInt(newData, 817, (int)GGridlines.BottomTierColumn.Color);

                        MPPUtility.setByte(newData, 920, (byte)GGridlines.CurrentDate.Type);
                        MPPUtility.setInt(newData, 907, (int)GGridlines.CurrentDate.Color);

                        MPPUtility.setByte(newData, 680, (byte)GGridlines.SheetRows.Type);
                        MPPUtility.setInt(newData, 667, (int)GGridlines.SheetRows.Color);
                        MPPUtility.setByte(newData, 681, (byte)GGridlines.SheetRows.SInterval);
                        MPPUtility.setByte(newData, 682, (byte)GGridlines.SheetRows.SType);
                        MPPUtility.setInt(newData, 683, (int)GGridlines.SheetRows.SColor);

                        MPPUtility.setByte(newData, 710, (byte)GGridlines.SheetColumns.Type);
                        MPPUtility.setInt(newData, 697, (int)GGridlines.SheetColumns.Color);
                        MPPUtility.setByte(newData, 711, (byte)GGridlines.SheetColumns.SInterval);
                        MPPUtility.setByte(newData, 712, (byte)GGridlines.SheetColumns.SType);
                        MPPUtility.setInt(newData, 713, (int)GGridlines.SheetColumns.SColor);

                        MPPUtility.setByte(newData, 740, (byte)GGridlines.TitleVertical.Type);
                        MPPUtility.setInt(newData, 727, (int)GGridlines.TitleVertical.Color);

                        MPPUtility.setByte(newData, 770, (byte)GGridlines.TitleHorizontal.Type);
                        MPPUtility.setInt(newData, 757, (int)GGridlines.TitleHorizontal.Color);

                        MPPUtility.setByte(newData, 950, (byte)GGridlines.PageBreaks.Type);
                        MPPUtility.setInt(newData, 937, (int)GGridlines.PageBreaks.Color);

                        MPPUtility.setByte(newData, 980, (byte)GGridlines.ProjectStart.Type);
                        MPPUtility.setInt(newData, 967, (int)GGridlines.ProjectStart.Color);

                        MPPUtility.setByte(newData, 1010, (byte)GGridlines.ProjectFinish.Type);
                        MPPUtility.setInt(newData, 997, (int)GGridlines.ProjectFinish.Color);

                        MPPUtility.setByte(newData, 1040, (byte)GGridlines.StatusDate.Type);
                        MPPUtility.setInt(newData, 1027, (int)GGridlines.StatusDate.Color);

                        MPPUtility.setByte(newData, 1070, (byte)GGridlines.TopTierColumn.Type);
                        MPPUtility.setInt(newData, 1057, (int)GGridlines.TopTierColumn.Color);
                    }
                    break;
                // The table record is replaced by mFile.getData of the bound table's default name.
                case TABLE:
                    newData = mFile.getData(Lang.GetDefaultTableName(this.Table), true);
                    break;
                
                // Stores the format file's full name of the group with the same English name and
                // type; with no group, the no-group entry, no English name or no match, "&No
                // Group" is stored.
                case GROUP:
                    string groupName = "&No Group";
                    if (this.Group != null && !this.Group.IsNoGroup && !string.IsNullOrEmpty(this.Group.EnglishName))
                    {
                        Group formatGroup = mFile.formatFile.Groups
                            .Cast<Group>()
                            .Where(g => g.EnglishName == this.Group.EnglishName && g.Type == this.Group.Type)
                            .FirstOrDefault();
                        if (formatGroup != null && !string.IsNullOrEmpty(formatGroup.FullName))
                        {
                            groupName = formatGroup.FullName;
                        }
                    }
                    newData = mFile.getData(groupName, true);
                    break;

                // Rebuilt from scratch: for each task or resource in UniqueID order that has
                // formatting for this view, one 44-byte entry per styled field, fields ascending
                // after SwitchScheduled. The old content only tells whether the record existed.
                case TEXT_STYLES_EX:
                    bool hadTextStyles = newData.Length != 0;
                    newData = new byte[0];
                    if (this.ItemsType == ClassType.TASK)
                    {
                        foreach (Task t in mFile.AllTasks.Cast<object>()
                            .OrderBy(x => ((Task)x).UniqueID).ToList())
                        {
                            if (t.Styles.Contains(this.Name))
                            {
                                Format taskFormat = (Format)t.Styles[this.Name];
                                if (taskFormat.HasTextStyles)
                                {
                                    SortedDictionary<int,TextStyleEx> styles = new SortedDictionary<int,TextStyleEx>();
                                    foreach (KeyValuePair<object, object> entry in taskFormat.TextStyles)
                                    {
                                        // SortedDictionary.Add throws if two keys meet after
                                        // SwitchScheduled, such as 35 and 1285 on one task.
                                        styles.Add(SwitchScheduled((int)entry.Key), (TextStyleEx)entry.Value);
                                    }
                                    foreach (KeyValuePair<int, TextStyleEx> kvp in styles)
                                    {
                                        SetTextStyleEx(ref newData, t.UniqueID, kvp.Key, kvp.Value);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Resource r in mFile.AllResources.Cast<object>()
                            .OrderBy(x => ((Resource)x).UniqueID).ToList())
                        {
                            if (r.Styles.Contains(this.Name))
                            {
                                Format resourceFormat = (Format)r.Styles[this.Name];
                                if (resourceFormat.HasTextStyles)
                                {
                                    SortedDictionary<int, TextStyleEx> styles = new SortedDictionary<int, TextStyleEx>();
                                    foreach (KeyValuePair<object, object> entry in resourceFormat.TextStyles)
                                    {
                                        styles.Add((int)entry.Key, (TextStyleEx)entry.Value);
                                    }
                                    foreach (KeyValuePair<int,TextStyleEx> kvp in styles)
                                    {
                                        SetTextStyleEx(ref newData, r.UniqueID, kvp.Key, kvp.Value);
                                    }
                                }
                            }
                        }
                    }
                    // The key is added only when there is something to store and the record is
                    // missing. replaceData then finds that record and fills it.
                    if (newData.Length != 0 && !hadTextStyles)
                    {
                        this.addKey(ref data, field);
                    }
                    break;
                
                // Same pattern with 71-byte bar entries, Gantt charts only; on other screens the
                // new content is empty, so the record keeps its old bytes.
                case BAR_STYLES_EX:
                    bool hadBarStyles = newData.Length != 0;
                    newData = new byte[0];
                    if (ScreenType == ScreenTypes.GANTT_CHART)
                    {
                        foreach (Task t in mFile.AllTasks.Cast<object>()
                            .OrderBy(x => ((Task)x).UniqueID).ToList())
                        {
                            if (t.Styles.Contains(this.Name))
                            {
                                Format taskFormat = (Format)t.Styles[this.Name];
                                if (taskFormat.HasBarStyles)
                                {
                                    foreach (BarStyleGanttChartEx barStyle in taskFormat.BarStyles)
                                    {
                                        SetBarStyleEx(ref newData, t.UniqueID, barStyle);
                                    }
                                }
                            }
                        }
                    }
                    if (newData.Length != 0 && !hadBarStyles)
                    {
                        this.addKey(ref data, field);
                    }
                    break;

                case PROGRESS_LINES:
                    // On other screens, or without progress line settings, the record read above
                    // is written back unchanged.
                    if (ScreenType != ScreenTypes.GANTT_CHART || this.ProgressLines == null)
                        break;
                    // The date count is a byte, so a list longer than 255 dates wraps.
                    byte progressLinesDateListListCount = (this.ProgressLines.ProgressLinesDateList.List != null) ? (byte)this.ProgressLines.ProgressLinesDateList.List.Count : (byte)0;
                    // A fresh record is 144 fixed bytes plus 2 bytes per date, with the dates from
                    // 0x90, and gets its key. For example, 3 dates give 150 bytes, ending at
                    // 0x90 + 4 + 2.
                    if (newData.Length == 0)
                    {
                        newData = new byte[144 + progressLinesDateListListCount * 2];
                        this.addKey(ref data, field);
                    }

                    // Always display the current progress line in the Gantt Chart
                    MPPUtility.setByte(newData, 0x0, (byte)(this.ProgressLines.ProgressLinesAlwaysDisplayCurrent.Status ? 1 : 0));
                    MPPUtility.setByte(newData, 0x2, (byte)this.ProgressLines.ProgressLinesAlwaysDisplayCurrent.Value);

                    // Display progress lines at recurring intervals
                    MPPUtility.setByte(newData, 0x4, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.Status ? 1 : 0));
                    MPPUtility.setByte(newData, 0x6, (byte)this.ProgressLines.ProgressLinesRecurringInterval.Value);

                    // Daily
                    MPPUtility.setByte(newData, 0x8, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalDaily.Every);
                    MPPUtility.setByte(newData, 0xA, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalDaily.Day);

                    // Weekly
                    MPPUtility.setByte(newData, 0xC, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Every);
                    MPPUtility.setByte(newData, 0xE, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Sun ? 1 : 0));
                    MPPUtility.setByte(newData, 0x10, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Mon ? 1 : 0));
                    MPPUtility.setByte(newData, 0x12, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Tue ? 1 : 0));
                    MPPUtility.setByte(newData, 0x14, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Wed ? 1 : 0));
                    MPPUtility.setByte(newData, 0x16, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Thu ? 1 : 0));
                    MPPUtility.setByte(newData, 0x18, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Fri ? 1 : 0));
                    MPPUtility.setByte(newData, 0x1A, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalWeekly.Sat ? 1 : 0));

                    // Monthly
                    MPPUtility.setByte(newData, 0x20, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.Value);
                    MPPUtility.setByte(newData, 0x1C, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.DayEvery);
                    MPPUtility.setByte(newData, 0x1E, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.Every);
                    MPPUtility.setByte(newData, 0x22, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.DayValue);
                    MPPUtility.setByte(newData, 0x24, (byte)this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.Type);
                    // Stored as 1 for FIRST and 5 for any other value.
                    MPPUtility.setByte(newData, 0x28, (byte)(this.ProgressLines.ProgressLinesRecurringInterval.IntervalMonthly.When == ProgressLinesRecurringIntervals.RecurringMonthly.WhenEnum.FIRST ? 1 : 5));

                    // Begin at progress line
                    MPPUtility.setByte(newData, 0x2C, (byte)this.ProgressLines.ProgressLinesRecurringInterval.BeginAt.Begin);
                    MPPUtility.setDate(newData, 0x2E, this.ProgressLines.ProgressLinesRecurringInterval.BeginAt.DateCustom);

                    // Display progress lines in relation to
                    MPPUtility.setByte(newData, 0x30, (byte)(this.ProgressLines.ProgressLinesDateList.Status ? 1 : 0));
                    MPPUtility.setByte(newData, 0x34, (byte)this.ProgressLines.ProgressLinesRelationTo.Value);
                    // Dates go in as shorts from 0x90; an existing record is not resized, so it
                    // must already have room for them.
                    if (this.ProgressLines.ProgressLinesDateList.List != null)
                    {
                        MPPUtility.setByte(newData, 0x32, progressLinesDateListListCount);
                        int i = 0;
                        foreach (DateTime dt in this.ProgressLines.ProgressLinesDateList.List)
                        {
                            MPPUtility.setDateShort(newData, 0x90 + i * 2, dt);
                            i++;
                        }
                    }

                    // Progress line type
                    MPPUtility.setByte(newData, 0x36, (byte)this.ProgressLines.ProgressLinesType.Type);

                    // Line style
                    MPPUtility.setInt(newData, 0x5C, this.ProgressLines.ProgressLinesLineStyle.LineColorCurrent);
                    MPPUtility.setByte(newData, 0x68, (byte)this.ProgressLines.ProgressLinesLineStyle.LineTypeCurrent);
                    MPPUtility.setInt(newData, 0x69, this.ProgressLines.ProgressLinesLineStyle.LinePointColorCurrent);
                    MPPUtility.setByte(newData, 0x75, (byte)this.ProgressLines.ProgressLinesLineStyle.LinePointShapeCurrent);
                    MPPUtility.setInt(newData, 0x76, this.ProgressLines.ProgressLinesLineStyle.LineColorAllOther);
                    MPPUtility.setByte(newData, 0x82, (byte)this.ProgressLines.ProgressLinesLineStyle.LineTypeAllOther);
                    MPPUtility.setInt(newData, 0x83, this.ProgressLines.ProgressLinesLineStyle.LinePointColorAllOther);
                    MPPUtility.setByte(newData, 0x8F, (byte)this.ProgressLines.ProgressLinesLineStyle.LinePointShapeAllOther);

                    // Date display
                    MPPUtility.setByte(newData, 0x38, (byte)(this.ProgressLines.ProgressLinesDateDisplay.Show ? 1 : 0));
                    MPPUtility.setByte(newData, 0x3A, (byte)this.ProgressLines.ProgressLinesDateDisplay.Value);
                    {
                        // Font style bits: bold 1, italic 2, underline 4, strikeout 8, so bold
                        // italic is 3.
                        byte fontStyle = 0;
                        MPPFont fontInfo = this.ProgressLines.ProgressLinesDateDisplay.Label;
                        if (fontInfo.Style.HasFlag(MPPFontStyle.Bold)) fontStyle += 1;
                        if (fontInfo.Style.HasFlag(MPPFontStyle.Italic)) fontStyle += 2;
                        if (fontInfo.Style.HasFlag(MPPFontStyle.Underline)) fontStyle += 4;
                        if (fontInfo.Style.HasFlag(MPPFontStyle.Strikeout)) fontStyle += 8;
                        MPPUtility.setByte(newData, 0x3C, (byte)GetFontID(fontInfo.Name, fontInfo.Size));
                        MPPUtility.setByte(newData, 0x3F, fontStyle);
                    }
                    break;

                // The timeline record is parsed as XML and rebuilt by SetVarXml.
                case TIMELINE_DATA:
                    SetVarXml(ref newData);
                    break;
            }

            // Empty results are not written, so a field with nothing to store keeps its old bytes.
            if (newData.Length != 0)
            {
                this.replaceData(ref data, field, VarFieldHeader, newData);
            }
        }

        /// <summary>
        /// First descendant with that name anywhere under the root, or null.
        /// </summary>
        private XElement getElement(XElement currentRoot, string node)
        {
            var items = getElements(currentRoot, node);
            if (items.Count() > 0)
            {
                return items.First();
            }
            return null;
        }

        private IEnumerable<XElement> getElements(XElement currentRoot, string node)
        {
            return currentRoot.Descendants(XName.Get(node));
        }

        /// <summary>
        /// Appends a child element with the given text and returns it, so attributes can be added.
        /// </summary>
        private XElement addElement(XElement currentRoot, string name, string value)
        {
            XElement child = new XElement(name);
            child.Value = value;
            currentRoot.Add(child);
            return child;
        }

        private void addAttribute(XElement currentRoot, string name, string value)
        {
            currentRoot.SetAttributeValue(XName.Get(name), value);
        }
        
        /// <summary>
        /// For task views, fields 35, 36 and 29 are stored as 1285, 1286 and 1287; other fields and
        /// resource views pass through.
        /// </summary>
        private int SwitchScheduled(int field)
        {
            int res = field;
            if (ItemsType == ClassType.TASK)
            {
                switch (field)
                {
                    case 35:
                        res = 1285;
                        break;
                    
                    case 36:
                        res = 1286;
                        break;
                    
                    case 29:
                        res = 1287;
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Like SwitchScheduled for bar ends: 35 and 36 become 1283 and 1284 whatever the item
        /// type.
        /// </summary>
        private int SwitchScheduledBar(int field)
        {
            int res = field;
            switch (field)
            {
                case 35:
                    res = 1283;
                    break;
                
                case 36:
                    res = 1284;
                    break;
            }
            return res;
        }

        /// <summary>
        /// ID of this view in the format file, or -1 when not found; in the fallback loop the last
        /// view with a matching English name wins, and a null or empty EnName matches nothing
        /// there.
        /// </summary>
        internal int GetSaveID()
        {
            int id = -1;
            string name = EnName;
            if (mFile.formatFile.Views.ContainsKey(name))
            {
                id = mFile.formatFile.Views[name].ID;
            }
            else
            {
                // The format file keys its views by the name in its language; its views also
                // carry their English name.
                foreach (ViewData view in mFile.formatFile.Views.Values)
                {
                    if (!string.IsNullOrEmpty(name) && view.EnglishName == name)
                    {
                        id = view.ID;
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Each criterion takes 6 bytes from offset + 2: the field after SwitchScheduled, a marker
        /// short (DATA_DRAWING for an empty slot, otherwise 2880 for tasks or 3136 for resources),
        /// and an ascending byte. At offset 6 the second criterion's field is at byte 14.
        /// </summary>
        private void SetSort(byte[] data, int offset)
        {
            int noSortValue = ItemsType == ClassType.TASK ? 2880 : 3136;
            MPPUtility.setShort(data, offset + 2, (short)SwitchScheduled(Sort_Criteria_1));
            MPPUtility.setShort(data, offset + 4, (short)(Sort_Criteria_1 != DATA_DRAWING ? noSortValue : DATA_DRAWING));
            MPPUtility.setByte(data, offset + 6, (byte)(Sort_Criteria_1_Ascending ? 1 : 0));
            MPPUtility.setShort(data, offset + 8, (short)SwitchScheduled(Sort_Criteria_2));
            MPPUtility.setShort(data, offset + 10, (short)(Sort_Criteria_2 != DATA_DRAWING ? noSortValue : DATA_DRAWING));
            MPPUtility.setByte(data, offset + 12, (byte)(Sort_Criteria_2_Ascending ? 1 : 0));
            MPPUtility.setShort(data, offset + 14, (short)SwitchScheduled(Sort_Criteria_3));
            MPPUtility.setShort(data, offset + 16, (short)(Sort_Criteria_3 != DATA_DRAWING ? noSortValue : DATA_DRAWING));
            MPPUtility.setByte(data, offset + 18, (byte)(Sort_Criteria_3_Ascending ? 1 : 0));
        }

        /// <summary>
        /// Within a 32-byte slot: font id at +0, style bits at +3 (bold 1, italic 2, underline 4,
        /// strike 8), colour at +4, back colour at +16, pattern at +28.
        /// </summary>
        private void SetTextStyle(byte[] data, int offset, TextStyle style)
        {
            byte flags = 0;
            if (style.Bold) flags |= (byte)0x1;
            if (style.Italic) flags |= (byte)0x2;
            if (style.Underline) flags |= (byte)0x4;
            if (style.Strike) flags |= (byte)0x8;
            MPPUtility.setByte(data, offset, (byte)GetFontID(style.FontName, style.FontSize));
            MPPUtility.setByte(data, offset + 3, flags);
            MPPUtility.setInt(data, offset + 4, style.color);
            MPPUtility.setInt(data, offset + 16, style.backColor);
            MPPUtility.setByte(data, offset + 28, (byte)style.backPattern);
        }

        /// <summary>
        /// Appends a 44-byte entry: item id, field, marker, font id, style bits, colour with the
        /// top byte cleared, back colour, pattern, then two flag bytes. fl2 marks bold, underline,
        /// italic and values that differ from the defaults tested here (colour 16, the default font
        /// name and size, pattern 1, back colour 16); fl3 holds strike.
        /// </summary>
        private void SetTextStyleEx(ref byte[] data, int id, int field, TextStyleEx style)
        {
            byte fl1 = 0;
            byte fl2 = 0;
            byte fl3 = 0;
            byte cBold = (byte)1;
            byte cUnderline = (byte)2;
            byte cItalic = (byte)4;
            byte cColor = (byte)8;
            byte cFontName = (byte)16;
            byte cfSize = (byte)16;
            byte cBackPattern = (byte)128;
            byte cBackcolor = (byte)64;
            int noSortValue = ItemsType == ClassType.TASK ? 2880 : 3136;

            if (style.Strike) fl3 |= (byte)0x1;
            if (style.Bold) fl2 |= cBold;
            if (style.Underline) fl2 |= cUnderline;
            if (style.Italic) fl2 |= cItalic;
            if (style.color != 16) fl2 |= cColor;
            if (style.FontName != "Calibri") fl2 |= cFontName;
            if (style.FontSize != 11.0f) fl2 |= cfSize;
            if (style.backPattern != 1) fl2 |= cBackPattern;
            if (style.backColor != 16) fl2 |= cBackcolor;

            byte[] newData = new byte[data.Length + 44];
            int length = data.Length;
            if (style.Bold) fl1 |= (byte)0x1;
            if (style.Italic) fl1 |= (byte)0x2;
            if (style.Underline) fl1 |= (byte)0x4;
            if (style.Strike) fl1 |= (byte)0x8;
            Array.Copy(data, newData, data.Length);
            MPPUtility.setShort(newData, length, (short)id);
            MPPUtility.setShort(newData, length + 4, (short)field);
            MPPUtility.setShort(newData, length + 6, (short)(field != DATA_DRAWING ? noSortValue : DATA_DRAWING));
            MPPUtility.setByte(newData, length + 8, (byte)GetFontID(style.FontName, style.FontSize));
            MPPUtility.setByte(newData, length + 11, fl1);
            MPPUtility.setInt(newData, length + 12, style.color & 0x00FFFFFF);
            MPPUtility.setInt(newData, length + 24, style.backColor);
            MPPUtility.setByte(newData, length + 36, (byte)style.backPattern);
            MPPUtility.setByte(newData, length + 40, fl2);
            MPPUtility.setByte(newData, length + 41, fl3);
            data = newData;
        }
        
        /// <summary>
        /// Fills one 195-byte bar slot: shape, pattern and colour for the middle, start and end,
        /// where ByteAdd adds type × 25 to the start and end shape bytes. Then from and to fields
        /// with markers, show and hide masks, row, five text positions with markers, flags, bar
        /// type, and the name as Unicode from +91.
        /// </summary>
        private void SetBarStyle(byte[] newData, int offset, BarStyleGanttChart style)
        {
            byte formatFlags = 0;
            if (style.Bar_Left != DATA_DRAWING) formatFlags |= (byte)0x1;
            if (style.Bar_Right != DATA_DRAWING) formatFlags |= (byte)0x1;
            if (style.Bar_Top != DATA_DRAWING) formatFlags |= (byte)0x1;
            if (style.Bar_Bottom != DATA_DRAWING) formatFlags |= (byte)0x1;
            if (style.Bar_Inside != DATA_DRAWING) formatFlags |= (byte)0x1;
            MPPUtility.setByte(newData, offset, (byte)style.Middle_Shape);
            MPPUtility.setByte(newData, offset + 1, (byte)style.Middle_Pattern);
            MPPUtility.setInt(newData, offset + 2, (int)style.Middle_Color);
            MPPUtility.setByte(newData, offset + 15, (byte)style.Start_Shape);
            MPPUtility.ByteAdd(newData, offset + 15, style.Start_Type * 25);
            MPPUtility.setInt(newData, offset + 16, (int)style.Start_Color);
            MPPUtility.setByte(newData, offset + 28, (byte)style.End_Shape);
            MPPUtility.ByteAdd(newData, offset + 28, style.End_Type * 25);
            MPPUtility.setInt(newData, offset + 29, (int)style.End_Color);
            MPPUtility.setShort(newData, offset + 41, (short)SwitchScheduledBar(style.Style_From));
            MPPUtility.setShort(newData, offset + 43, (short)(style.Style_From != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, offset + 45, (short)SwitchScheduledBar(style.Style_To));
            MPPUtility.setShort(newData, offset + 47, (short)(style.Style_To != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setLong(newData, offset + 49, style.Style_ShowForTasks);
            MPPUtility.setLong(newData, offset + 57, style.Style_HideForTasks);
            MPPUtility.setByte(newData, offset + 65, (byte)style.Style_Row);
            MPPUtility.setShort(newData, offset + 67, (short)SwitchScheduled(style.Bar_Left));
            MPPUtility.setShort(newData, offset + 69, (short)(style.Bar_Left != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, offset + 71, (short)SwitchScheduled(style.Bar_Right));
            MPPUtility.setShort(newData, offset + 73, (short)(style.Bar_Right != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, offset + 75, (short)SwitchScheduled(style.Bar_Top));
            MPPUtility.setShort(newData, offset + 77, (short)(style.Bar_Top != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, offset + 79, (short)SwitchScheduled(style.Bar_Bottom));
            MPPUtility.setShort(newData, offset + 81, (short)(style.Bar_Bottom != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, offset + 83, (short)SwitchScheduled(style.Bar_Inside));
            MPPUtility.setShort(newData, offset + 85, (short)(style.Bar_Inside != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setByte(newData, offset + 87, formatFlags);
            MPPUtility.setShort(newData, offset + 89, (short)style.Bar_Type);
            MPPUtility.setUnicode(newData, offset + 91, style.Style_Name);
        }

        /// <summary>
        /// Appends a 71-byte entry for one task's bar override; dFlags has one bit per text
        /// position in use: left 1, right 2, top 4, bottom 8, inside 16, so left and inside give
        /// 17.
        /// </summary>
        private void SetBarStyleEx(ref byte[] data, int id, BarStyleGanttChartEx style)
        {
            byte dFlags = 0;
            byte[] newData = new byte[data.Length + 71];
            int length = data.Length;

            if (style.Bar_Left != DATA_DRAWING) dFlags |= (byte)0x01;
            if (style.Bar_Right != DATA_DRAWING) dFlags |= (byte)0x02;
            if (style.Bar_Top != DATA_DRAWING) dFlags |= (byte)0x04;
            if (style.Bar_Bottom != DATA_DRAWING) dFlags |= (byte)0x08;
            if (style.Bar_Inside != DATA_DRAWING) dFlags |= (byte)0x10;

            Array.Copy(data, newData, data.Length);
            MPPUtility.setShort(newData, length, (short)id);
            MPPUtility.setShort(newData, length + 4, (short)style.Bar_Type);
            MPPUtility.setByte(newData, length + 6, (byte)style.Middle_Shape);
            MPPUtility.setByte(newData, length + 7, (byte)style.Middle_Pattern);
            MPPUtility.setInt(newData, length + 8, style.Middle_Color);
            MPPUtility.setByte(newData, length + 20, (byte)style.Start_Shape);
            MPPUtility.ByteAdd(newData, length + 20, style.Start_Type * 25);
            MPPUtility.setInt(newData, length + 21, style.Start_Color);
            MPPUtility.setByte(newData, length + 33, (byte)style.End_Shape);
            MPPUtility.ByteAdd(newData, length + 33, style.End_Type * 25);
            MPPUtility.setInt(newData, length + 34, style.End_Color);

            MPPUtility.setShort(newData, length + 49, (short)SwitchScheduled(style.Bar_Left));
            MPPUtility.setShort(newData, length + 51, (short)(style.Bar_Left != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, length + 53, (short)SwitchScheduled(style.Bar_Right));
            MPPUtility.setShort(newData, length + 55, (short)(style.Bar_Right != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, length + 57, (short)SwitchScheduled(style.Bar_Top));
            MPPUtility.setShort(newData, length + 59, (short)(style.Bar_Top != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, length + 61, (short)SwitchScheduled(style.Bar_Bottom));
            MPPUtility.setShort(newData, length + 63, (short)(style.Bar_Bottom != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setShort(newData, length + 65, (short)SwitchScheduled(style.Bar_Inside));
            MPPUtility.setShort(newData, length + 67, (short)(style.Bar_Inside != DATA_DRAWING ? 2880 : DATA_DRAWING));
            MPPUtility.setByte(newData, length + 69, dFlags);
            data = newData;
        }

        /// <summary>
        /// Key of the font entry with this name and size, the last match if several; otherwise a
        /// new entry under the first free key counting up from Count. Keys 0, 1 and 3 give Count 3,
        /// which is taken, so 4 is used.
        /// </summary>
        private int GetFontID(string name, float size)
        {
            int id = -1;
            foreach (KeyValuePair<object, object> def in mFile.MPPFonts)
            {
                MPPFont mf = (MPPFont)def.Value;
                if (mf.Name == name && mf.Size == size)
                {
                    id = (int)def.Key;
                }
            }
            if (id == -1)
            {
                id = mFile.MPPFonts.Count;
                // Font 2 is set as a copy of font 0, so the ids need not run 0..Count-1.
                while (mFile.MPPFonts.ContainsKey(id))
                {
                    id++;
                }
                MPPFont mf = new MPPFont(name, size);
                mFile.MPPFonts.Add(id, mf);
            }
            return id;
        }

        /// <summary>
        /// Rebuilds the RTF record: a 36-byte table of nine lengths in header, footer, legend
        /// order, then each non-empty text's encoded bytes in the same order. Empty texts keep
        /// length 0 and add no bytes; the old contents are discarded.
        /// </summary>
        private void SetVarRtf(ref byte[] data)
        {
            int rths = 36;
            int offset = 0;

            data = new byte[rths];

            List<string> headerFooters = new List<string>();
            headerFooters.Add(Header_RTF_Left);
            headerFooters.Add(Header_RTF_Center);
            headerFooters.Add(Header_RTF_Right);
            headerFooters.Add(Footer_RTF_Left);
            headerFooters.Add(Footer_RTF_Center);
            headerFooters.Add(Footer_RTF_Right);
            headerFooters.Add(Legend_RTF_Left);
            headerFooters.Add(Legend_RTF_Center);
            headerFooters.Add(Legend_RTF_Right);

            foreach (string hf in headerFooters)
            {
                if (hf != string.Empty)
                {
                    string text = ReplaceKeys(hf);
                    byte[] d = mFile.getData(text, false);
                    MPPUtility.setInt(data, offset, d.Length);
                    ConcatData(ref data, d);
                }
                offset += 4;
            }
        }

        /// <summary>
        /// Parses data as a Unicode XML string and, for every row in AllTasks, adds a "t" element
        /// to tskSet and an "m" element to mlSet with a generated id, the UniqueID, onTL 1 and band
        /// 1, then re-encodes the document. Both mlSet and tskSet must exist.
        /// </summary>
        private void SetVarXml(ref byte[] data)
        {
            string d = MPPUtility.getUnicodeString(data);
            XDocument mlData = XDocument.Parse(d);
            XElement mlRoot = mlData.Root;
            XElement mlSet = getElement(mlRoot, "mlSet");
            XElement tlSet = getElement(mlRoot, "tskSet");
            foreach (Task t in this.AllTasks)
            {
                XElement tl = addElement(tlSet, "t", "");
                addAttribute(tl, "id", GetGuid(t.UniqueID));
                addAttribute(tl, "uid", t.UniqueID.ToString());
                addAttribute(tl, "onTL", "1");
                addAttribute(tl, "band", "1");
                XElement ml = addElement(mlSet, "m", "");
                addAttribute(ml, "id", GetGuid(t.UniqueID));
                addAttribute(ml, "uid", t.UniqueID.ToString());
                addAttribute(ml, "onTL", "1");
                addAttribute(ml, "band", "1");
            }
            d = mlData.ToString();
            data = mFile.getData(d, true);
        }

        /// <summary>
        /// Only the first four hex digits vary: the low byte and then the high byte of 50259 + uid,
        /// so uid 1 gives 50260 = 0xC454 and the id starts "{54C4".
        /// </summary>
        private string GetGuid(int uid)
        {
            // 50259 is the number that all first guid uid ends by
            int id = (int)(50259 + uid);
            return "{" + string.Format("{0:X02}{1:X02}", id & 0xFF, (id & 0xFF00) >> 8) + "EE9B-D9D2-E411-A0A7-00236CADDCF3}";
        }

        /// <summary>
        /// Replaces "&amp;[name]" tokens from the general table first, then from the MPPFields task
        /// table, pairing names and codes by index; "&amp;[Page] of &amp;[Pages]" becomes "&amp;P
        /// of &amp;2".
        /// </summary>
        private string ReplaceKeys(string sSource)
        {
            string text = sSource;
            for (int i = 0; i < this._SavedKeys.Length; i++)
            {
                string search = "&[" + this._GeneralKeys[i] + "]";
                if (text.IndexOf(search) >= 0)
                {
                    text = text.Replace(search, this._SavedKeys[i]);
                }
            }
            for (int j = 0; j < MPPFields.HF_KEYS.Length; j++)
            {
                string search2 = "&[" + MPPFields.HF_TASKS[j] + "]";
                if (text.IndexOf(search2) >= 0)
                {
                    text = text.Replace(search2, MPPFields.HF_KEYS[j]);
                }
            }
            return text;
        }

        /// <summary>
        /// Hands back through data a new array holding data followed by extraData.
        /// </summary>
        private void ConcatData(ref byte[] data, byte[] extraData)
        {
            byte[] d = new byte[data.Length + extraData.Length];
            System.Array.Copy(data, d, data.Length);
            System.Array.Copy(extraData, 0, d, data.Length, extraData.Length);
            data = d;
        }

        /// <summary>
        /// Replaces the file's clipboard with plain text.
        /// </summary>
        public void SetClipboardData(string text)
        {
            mFile.clipboardData = new ClipboardData();
            mFile.clipboardData.UnicodeText = text;
        }

        /// <summary>
        /// Selects whole rows and builds clipboard data from them; on a SelectionException the
        /// previous clipboard stays in place.
        /// </summary>
        public void CopyRows(List<int> rows)
        {
            BitMatrix bitMatrix = GetMatrix(rows, null);
            try
            {
                mFile.clipboardData = CopyPasteManager.ClipboardDataForSelection(this, bitMatrix, false);
            }
            catch (SelectionException)
            {
                // Do nothing for this one
            }
        }

        public void CutRows(List<int> rows)
        {
            BitMatrix bitMatrix = GetMatrix(rows, null);
            try
            {
                mFile.clipboardData = CopyPasteManager.ClipboardDataForSelection(this, bitMatrix, true);
            }
            catch (SelectionException)
            {
                // Nothing was copied, so nothing is cut.
                return;
            }
            // Rows are deleted by position in AllTasks or AllResources, only after the copy
            // succeeded.
            ArrayList a = ConvertIndexToItems(rows);
            if (ItemsType == ClassType.TASK)
            {
                DeleteTasks(a);
            }
            else
            {
                DeleteResources(a);
            }
        }

        /// <summary>
        /// Pastes the file's clipboard at one row; nothing happens without clipboard data or on a
        /// SelectionException.
        /// </summary>
        public void PasteRows(int index)
        {
            ClipboardData clipboardData = mFile.clipboardData;
            try
            {
                if (clipboardData != null)
                {
                    List<int> rows = new List<int>();
                    rows.Add(index);
                    BitMatrix bitMatrix = GetMatrix(rows, null);
                    CopyPasteManager.Paste(clipboardData, this, bitMatrix);
                }
            }
            catch (SelectionException)
            {
                // Do nothing here
            }
        }

        /// <summary>
        /// Pastes the file's clipboard into one column, with the same fallbacks as PasteRows.
        /// </summary>
        public void PasteColumn(int index)
        {
            ClipboardData clipboardData = mFile.clipboardData;
            try
            {
                if (clipboardData != null)
                {
                    List<int> columns = new List<int>();
                    columns.Add(index);
                    BitMatrix bitMatrix = GetMatrix(null, columns);
                    CopyPasteManager.Paste(clipboardData, this, bitMatrix);
                }
            }
            catch (SelectionException)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Bit matrix of all view rows by table columns; each given column is set whole, plus cell
        /// (0, column), and each given row is set whole. Table must be bound.
        /// </summary>
        public BitMatrix GetMatrix(List<int> rows, List<int> columns)
        {
            BitMatrix bitMatrix = new BitMatrix((ItemsType == ClassType.TASK ? AllTasks.Count : AllResources.Count), this.Table.Columns.Count);

            if (columns != null)
            {
                foreach (int id in columns)
                {
                    bitMatrix.SetColumn(id, true);
                    // We have to set the name column to true, so it copy the item itself
                    bitMatrix.Set(0, id, true);
                }
            }

            if (rows != null)
            {
                foreach (int id in rows)
                {
                    bitMatrix.SetRow(id, true);
                }
            }

            return bitMatrix;
        }

        /// <summary>
        /// Hands the lookup to the task or resource; a null or any other item gives null, and the
        /// field defaults to DATA_DRAWING.
        /// </summary>
        public TextStyleEx GetItemTextStyle(object item, int field=DATA_DRAWING)
        {
            TextStyleEx style = null;

            if (item != null)
            {
                if (item is Task)
                {
                    style = ((Task)item).GetTextStyle(this, field);
                }
                else if (item is Resource)
                {
                    style = ((Resource)item).GetTextStyle(this, field);
                }
            }

            return style;
        }

        /// <summary>
        /// Hands the style to the task or resource; a null or any other item is ignored.
        /// </summary>
        public void SetItemTextStyle(object item, TextStyleEx style, int field=DATA_DRAWING)
        {
            if (item != null)
            {
                if (item is Task)
                {
                    ((Task)item).SetTextStyle(this, style, field);
                }
                else if (item is Resource)
                {
                    ((Resource)item).SetTextStyle(this, style, field);

                }
            }
        }

        #region Constants

        /// <summary>
        /// Record types passed to GetViewVarData and field keys passed to SetVarField; DATA_DRAWING
        /// also serves as the empty-field marker in sort, style and bar data.
        /// </summary>
        internal const int DATA_VIEW = 6;
        internal const int DATA_RTF = 20;
        internal const int DATA_XML = 47;
        internal const int DATA_DRAWING = 65535;
        private const int SPLIT_AND_SORT = 574619655;
        private const int FORMAT_STYLES_AND_LAYOUT = 574619656;
        private const int PRINT_SETTINGS = 574619657;
        private const int TABLE = 574619658;
        private const int FILTER = 574619659;
        private const int GROUP = 574619672;
        private const int TEXT_STYLES_EX = 574619660;
        private const int BAR_STYLES_EX = 574619661;
        private const int PROGRESS_LINES = 574619671;
        private const int TIERS = 574619678;
        private const int TIMELINE_DATA = 574619695;
        #endregion
        
        /// <summary>
        /// Wrapper built by FillAllItems; Parent and SubItems link task wrappers into a tree and
        /// stay empty for resources.
        /// </summary>
        public class ItemObject
        {
            public ItemsTypes Type;

            public int UID;
            public object Item;
            public ItemObject Parent;
            public ArrayList SubItems = new ArrayList();
        }
    }
}
