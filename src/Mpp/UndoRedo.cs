/*
 * Keeps one undo/redo slot for the latest edit to a project file. RegisterAction has to be called
 * before a change is applied, because it captures the current state for the chosen action type.
 * That state can be a cell value, the task or resource rows, the active table's columns, the Gantt
 * text styles, or a task's board status or sprint placement. Undo and Redo each call the file's
 * user activity history, flip the two flags and call SwitchValues. SwitchValues stores the current
 * state and restores the captured one, so a single snapshot toggles back and forth. A new
 * registration overwrites the slot and clears redo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValdeTra.support.UserActivity;
using ValdeTra.Support;
using ValdeTra.Support.Collections;
using ValdeTra.src.support.UserActivity;
using System.Linq;
using ValdeTra.src.mpp.Agile;

namespace ValdeTra.Mpp
{
    public class UndoRedo
    {
        /// <summary>
        /// At most one flag is true after Undo or Redo. Both flags are false after construction or
        /// ResetActions.
        /// </summary>
        private Boolean isUndo = false;
        private Boolean isRedo = false;
        private ActionType mType;
        private ClassType mClassType;
        private int mField;
        private Object mItem;
        /// <summary>
        /// The field value as a string: on registration it is the value before the edit, and after
        /// each switch it is the value that was just replaced.
        /// </summary>
        private String mValue;
        private Table mTable = new Table();
        private MPPFile mFile;
        /// <summary>
        /// While false, RegisterAction ignores every call. The parameterless constructor leaves it
        /// false, and SetFieldValue clears it while writing a value back.
        /// </summary>
        private bool m_handler = true;
        /// <summary>
        /// Whether the cell's task was non-null and As Soon As Possible when its value was last
        /// read.
        /// </summary>
        private Boolean m_resetConstraint;
        private List<TextStyle> mStyles = new List<TextStyle>();
        /// <summary>
        /// Per-task style overrides of the Gantt view, keyed by task UniqueID; tasks without
        /// overrides have no entry.
        /// </summary>
        private SortedDictionary<int, Format> mStylesExceptions = new SortedDictionary<int, Format>();
        /// <summary>
        /// The row snapshot for tasks holds the file's full task list, the active view's task list
        /// and the task IDs in list order.
        /// </summary>
        private ValdeTra.Support.Collections.ArrayList mAllTasks = new ValdeTra.Support.Collections.ArrayList();
        private ValdeTra.Support.Collections.ArrayList mViewTasks = new ValdeTra.Support.Collections.ArrayList();
        private ValdeTra.Support.Collections.ArrayList mIds = new ValdeTra.Support.Collections.ArrayList();
        /// <summary>
        /// Relations captured with the task rows; SetTasks rebuilds predecessor and successor links
        /// from them.
        /// </summary>
        private MPPRelationList mAllRels = new MPPRelationList();
        private ValdeTra.Support.Collections.ArrayList mAllResources = new ValdeTra.Support.Collections.ArrayList();
        private ValdeTra.Support.Collections.ArrayList mViewResources = new ValdeTra.Support.Collections.ArrayList();
        private ValdeTra.Support.Collections.ArrayList mRIds = new ValdeTra.Support.Collections.ArrayList();

        public enum ActionType
        {
            Cell,
            Row,
            Column,
            Style,
            BoardStatusChanged,
            SprintChanged
        }

        internal enum RowAction
        {
            Move,
            Delete,
            Insert
        }


        public bool CanUndo
        {
            get
            {
                return isUndo;
            }
        }

        public bool CanRedo
        {
            get
            {
                return isRedo;
            }
        }

        public delegate void NotifyOnRegister(object sender, EventArgs e);

        /// <summary>
        /// Holds the task, its previous board column or sprint, that placement's ordering id and
        /// the next available ordering id. It is shared by the board status and sprint actions.
        /// </summary>
        Tuple<Task, Object, double, double> mBoardColumnInfo;
        /// <summary>
        /// While true, RegisterAction still raises both notifications but keeps the stored snapshot
        /// and the flags unchanged.
        /// </summary>
        public Boolean IsRegisteringPaused = false;
        /// <summary>
        /// Raised with a null sender and null arguments on every call that passes the m_handler
        /// check, including paused ones.
        /// </summary>
        public NotifyOnRegister notifyActionRegistered;
        public Action notifyStateChanged;

        /// <summary>
        /// Creates an instance with no file and m_handler false, so it never records actions.
        /// </summary>
        public UndoRedo()
        {
            isUndo = false;
            isRedo = false;
            m_handler = false;

        }

        public UndoRedo(MPPFile mppfile)
        {
            isUndo = false;
            isRedo = false;
            mFile = mppfile;

        }

        /// <summary>
        /// Clears both flags but keeps the stored snapshot.
        /// </summary>
        public void ResetActions()
        {
            isUndo = false;
            isRedo = false;
            notifyStateChanged?.Invoke();
        }

        public void RegisterAction(ActionType type, object item = null, ClassType classType = ClassType.NONE, int field = 65535)
        {
            if (!m_handler)
                return;

            // This runs before the pause check, so listeners hear about paused registrations too.
            notifyActionRegistered?.Invoke(null, null);

            if (IsRegisteringPaused)
            {
                notifyStateChanged?.Invoke();
                return;
            }
            // The flags are set and listeners are notified before the snapshot is captured. A
            // return from one of the cases below therefore leaves undo enabled.
            isUndo = true;
            isRedo = false;
            notifyStateChanged?.Invoke();
            mType = type;
            switch (type)
            {
                // Only a Task passed with ClassType.TASK is captured; any other input returns and
                // leaves the previous board tuple in place.
                case ActionType.BoardStatusChanged:
                    {
                        if(classType != ClassType.TASK || !(item is Task))
                        {
                            return;
                        }
                        var task = item as Task;
                        mBoardColumnInfo = new Tuple<Task, object, double, double>
                        (
                            task, task.BoardStatus, task.BoardStatusColumnOrderingId, task.NextAvailableBoardStatusColumnOrderingId
                        );
                        break;
                    }
                case ActionType.SprintChanged:
                    {
                        if(classType != ClassType.TASK || !(item is Task))
                        {
                            return;
                        }
                        var task = item as Task;
                        mBoardColumnInfo = new Tuple<Task, object, double, double>
                        (
                            task, task.Sprint, task.SprintColumnOrderingId, task.NextAvailableSprintColumnOrderingId
                        );
                        break;
                    }
                case ActionType.Cell:
                    mClassType = classType;
                    mField = field;
                    mItem = item;
                    // Reads the value through GetFieldValue, which also refreshes
                    // m_resetConstraint for this task.
                    mValue = GetFieldValue();
                    break;
                case ActionType.Column:
                    GetTable(mTable);
                    break;
                case ActionType.Row:
                    // Rows are captured for the active view's item type; any type other than task
                    // or resource captures nothing.
                    switch (mFile.ActiveViewData.ItemsType)
                    {
                        case ClassType.TASK:
                            GetTasks(mAllTasks, mViewTasks, mIds, mAllRels);
                            break;
                        case ClassType.RESOURCE:
                            GetResources(mAllResources, mViewResources, mRIds);
                            break;
                    }
                    break;
                case ActionType.Style:
                    GetStyles(mStyles, mStylesExceptions);
                    break;
            }
        }

        /// <summary>
        /// Reads the current value of mField on mItem as a string, or an empty string when the read
        /// returns null. Task fields go through GetField first; resource fields are used as given.
        /// </summary>
        private string GetFieldValue()
        {
            Object obj = null;
            if (mClassType == ClassType.TASK)
            {
                obj = MPPFields.GetTaskPropertyValue(GetField(mField), (Task)mItem);
                // This flag is false for a null task and for any task whose constraint is not As
                // Soon As Possible.
                m_resetConstraint = !((Task)mItem).IsNull && ((Task)mItem).ConstraintType.Type == ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
            }
            if (mClassType == ClassType.RESOURCE)
            {
                obj = MPPFields.GetResourcePropertyValue(mField, (Resource)mItem);
            }

            if (obj != null)
                return obj.ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// Writes mValue back into mItem. For a task, when resetConstraint is true, the constraint
        /// type is then set to As Soon As Possible.
        /// </summary>
        private void SetFieldValue(bool resetConstraint)
        {
            // Any RegisterAction call made during the write-back is ignored while this flag is
            // false.
            m_handler = false;
            if (mClassType == ClassType.TASK)
            {
                ((Task)mItem).SetField(mField, mValue, true);
                if (resetConstraint)
                    ((Task)mItem).ConstraintType.Type = ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
            }
            if (mClassType == ClassType.RESOURCE)
            {
                ((Resource)mItem).SetField(mField, mValue);
            }

            m_handler = true;
        }

        public void Undo()
        {
            if (isUndo)
            {
                // The activity history is undone before the flags change and before the values are
                // switched.
                mFile.UserActivityHistory.Undo();
                isRedo = true;
                isUndo = false;
                notifyStateChanged?.Invoke();
                SwitchValues();
            }
        }

        public void Redo()
        {
            if (isRedo)
            {
                mFile.UserActivityHistory.Redo();
                isRedo = false;
                isUndo = true;
                notifyStateChanged?.Invoke();
                SwitchValues();
            }
        }

        /// <summary>
        /// Works only on the view keyed exactly "Gantt Chart" and does nothing if that view is
        /// absent. It copies the view's text styles into the list, and for each task with bar or
        /// text overrides in that view it stores a new Format with cloned collections.
        /// SortedDictionary.Add throws if two tasks share a UniqueID.
        /// </summary>
        internal void GetStyles(List<TextStyle> styles, SortedDictionary<int, Format> stylesEx)
        {
            string viewName = "Gantt Chart";
            if (mFile.Views.ContainsKey(viewName))
            {
                ViewData vd = mFile.Views[viewName];
                styles.Clear();
                for (int i = 0; i < vd.TextStyles.Length; i++)
                {
                    styles.Add(vd.TextStyles[i]);
                }

                stylesEx.Clear();
                foreach (Task tsk in mFile.AllTasks)
                {
                    if (tsk.Styles.Contains(viewName))
                    {
                        Format fmt = (Format)tsk.Styles[viewName];
                        if (fmt.HasBarStyles || fmt.HasTextStyles)
                        {
                            Format newFmt = new Format();
                            newFmt.HasBarStyles = fmt.HasBarStyles;
                            newFmt.HasTextStyles = fmt.HasTextStyles;
                            if (fmt.HasBarStyles)
                            {
                                newFmt.BarStyles = (ValdeTra.Support.Collections.ArrayList)fmt.BarStyles.Clone();
                            }
                            if (fmt.HasTextStyles)
                            {
                                newFmt.TextStyles = (ValdeTra.Support.Collections.Hashtable)fmt.TextStyles.Clone();
                            }
                            stylesEx.Add(tsk.UniqueID, newFmt);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Restores the Gantt view's text styles by position, starting at index 0. Task overrides
        /// are read from mStylesExceptions. A task with no entry there has both override flags
        /// cleared, and any task without bar or text overrides gets new empty collections.
        /// </summary>
        internal void SetStyles(List<TextStyle> styles, SortedDictionary<int, Format> stylesEx)
        {
            string viewName = "Gantt Chart";
            if (mFile.Views.ContainsKey(viewName))
            {
                ViewData vd = mFile.Views[viewName];
                int i = 0;
                foreach (TextStyle style in styles)
                {
                    vd.TextStyles[i++] = style;
                }

                foreach (Task tsk in mFile.AllTasks)
                {
                    if (tsk.Styles.Contains(viewName))
                    {
                        Format fmt = (Format)tsk.Styles[viewName];
                        if (mStylesExceptions.ContainsKey(tsk.UniqueID))
                        {
                            Format newFmt = mStylesExceptions[tsk.UniqueID];
                            fmt.HasBarStyles = newFmt.HasBarStyles;
                            fmt.HasTextStyles = newFmt.HasTextStyles;
                            if (newFmt.HasBarStyles)
                            {
                                fmt.BarStyles = (ValdeTra.Support.Collections.ArrayList)newFmt.BarStyles.Clone();
                            }
                            if (newFmt.HasTextStyles)
                            {
                                fmt.TextStyles = (ValdeTra.Support.Collections.Hashtable)newFmt.TextStyles.Clone();
                            }
                        }
                        else
                        {
                            fmt.HasTextStyles = false;
                            fmt.HasBarStyles = false;
                        }
                        if (!fmt.HasBarStyles)
                        {
                            fmt.BarStyles = new ValdeTra.Support.Collections.ArrayList();
                        }
                        if (!fmt.HasTextStyles)
                        {
                            fmt.TextStyles = new ValdeTra.Support.Collections.Hashtable();
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Copies the name, the resource flag and a clone of the column list from the active view's
        /// table.
        /// </summary>
        internal void GetTable(Table table)
        {
            Table curr = mFile.ActiveViewData.Table;
            table.Name = curr.Name;
            table.ResourceFlag = curr.ResourceFlag;
            table.Columns = (ValdeTra.Support.Collections.ArrayList)curr.Columns.Clone();
        }

        /// <summary>
        /// Writes the saved columns into the first file table with the same name and resource flag.
        /// If no table matches, nothing changes.
        /// </summary>
        internal void SetTable(Table table)
        {
            Table tbl = null;
            foreach (Table ctable in mFile.Tables)
            {
                if (ctable.Name == table.Name && ctable.ResourceFlag == table.ResourceFlag)
                {
                    tbl = ctable;
                    break;
                }
            }

            if (tbl != null)
            {
                tbl.Columns = (ValdeTra.Support.Collections.ArrayList)table.Columns.Clone();
            }

        }


        /// <summary>
        /// Maps 1283 to 35 and 1284 to 36; every other field number is returned unchanged.
        /// </summary>
        internal int GetField(int field)
        {
            int fld = field;
            switch (field)
            {
                case 1283:
                    fld = 35;
                    break;
                case 1284:
                    fld = 36;
                    break;
            }

            return fld;
        }

        /// <summary>
        /// Clears the given lists and refills them from the file's tasks and the active view's
        /// tasks. It also records each task's ID and gathers every relation that GetAllRelations
        /// returns.
        /// </summary>
        internal void GetTasks(ValdeTra.Support.Collections.ArrayList allTasks, ValdeTra.Support.Collections.ArrayList viewTasks, ValdeTra.Support.Collections.ArrayList ids, MPPRelationList allRels)
        {
            allTasks.Clear();
            viewTasks.Clear();
            ids.Clear();
            allRels.removeAll();
            allTasks.AddRange(mFile.AllTasks);
            viewTasks.AddRange(mFile.ActiveViewData.AllTasks);
            foreach (Task tsk in allTasks)
            {
                ids.Add(tsk.ID);
            }

            foreach (MPPRelation rel in mFile.GetAllRelations())
            {
                allRels.add(rel);
            }


        }

        /// <summary>
        /// Replaces the file and view task lists with the snapshot and empties every task's
        /// predecessor and successor lists. Each stored relation goes back on its parent task's
        /// predecessors. A new relation with the same duration and type, pointing at the parent, is
        /// added to the related task's successors. The project is then recalculated.
        /// </summary>
        internal void SetTasks()
        {
            mFile.AllTasks.Clear();
            mFile.AllTasks.AddRange(mAllTasks);
            mFile.ActiveViewData.AllTasks.Clear();
            mFile.ActiveViewData.AllTasks.AddRange(mViewTasks);
            foreach (Task task in mFile.AllTasks)
            {
                task.Predecessors.removeAll();
                task.Successors.removeAll();
            }

            foreach (MPPRelation rel in mAllRels)
            {
                rel.ParentTask.Predecessors.add(rel);
                MPPRelation newRel = new MPPRelation(mFile);
                newRel.Duration = rel.Duration;
                newRel.RelTask = rel.ParentTask;
                newRel.Type = rel.Type;
                rel.RelTask.Successors.add(newRel);
            }
            mFile.CalculateProject();
        }

        internal void GetResources(ValdeTra.Support.Collections.ArrayList allResources, ValdeTra.Support.Collections.ArrayList viewResources, ValdeTra.Support.Collections.ArrayList ids)
        {
            allResources.Clear();
            viewResources.Clear();
            ids.Clear();
            allResources.AddRange(mFile.AllResources);
            viewResources.AddRange(mFile.ActiveViewData.AllResources);
            foreach (Resource res in allResources)
            {
                ids.Add(res.ID);
            }


        }

        /// <summary>
        /// Replaces the file and view resource lists with the snapshot and recalculates the
        /// project.
        /// </summary>
        internal void SetResources()
        {
            mFile.AllResources.Clear();
            mFile.AllResources.AddRange(mAllResources);
            mFile.ActiveViewData.AllResources.Clear();
            mFile.ActiveViewData.AllResources.AddRange(mViewResources);
            mFile.CalculateProject();
        }

        /// <summary>
        /// Every case captures the current state into new storage, applies the stored state and
        /// then keeps the captured one. Example: a cell edited from "5d" to "8d". Undo reads "8d",
        /// writes back "5d" and stores "8d"; Redo reverses this.
        /// </summary>
        internal void SwitchValues()
        {
            switch (mType)
            {
                case ActionType.BoardStatusChanged:
                    {
                        // Returns without changes when no board or sprint tuple was ever captured.
                        if(mBoardColumnInfo == null)
                        {
                            return;
                        }
                        var task = mBoardColumnInfo.Item1;
                        var tmpBoardColumnInfo = new Tuple<Task, object, double, double>
                        (
                            task, task.BoardStatus, task.BoardStatusColumnOrderingId, task.NextAvailableBoardStatusColumnOrderingId
                        );
                        task.BoardStatus = mBoardColumnInfo.Item2 as BoardColumn;
                        task.BoardStatusColumnOrderingId = mBoardColumnInfo.Item3;
                        task.NextAvailableBoardStatusColumnOrderingId = mBoardColumnInfo.Item4;
                        mBoardColumnInfo = tmpBoardColumnInfo;
                        break;
                    }
                case ActionType.SprintChanged:
                    {
                        if(mBoardColumnInfo == null)
                        {
                            return;
                        }
                        var task = mBoardColumnInfo.Item1;
                        var tmpBoardColumnInfo = new Tuple<Task, object, double, double>
                        (
                            task, task.Sprint, task.SprintColumnOrderingId, task.NextAvailableSprintColumnOrderingId
                        );
                        task.Sprint = mBoardColumnInfo.Item2 as Sprint;
                        task.SprintColumnOrderingId = mBoardColumnInfo.Item3;
                        task.NextAvailableSprintColumnOrderingId = mBoardColumnInfo.Item4;
                        mBoardColumnInfo = tmpBoardColumnInfo;
                        break;
                    }

                case ActionType.Cell:
                    // The stored flag is read before GetFieldValue, because GetFieldValue
                    // overwrites it with the task's current state. The earlier flag is applied now
                    // and the new one is kept for the next switch.
                    Boolean resetConstraint = m_resetConstraint;
                    String value = GetFieldValue();
                    SetFieldValue(resetConstraint);
                    mValue = value;
                    break;

                case ActionType.Row:
                    // The item type is read again here from the active view at undo or redo time.
                    ClassType typ = mFile.ActiveViewData.ItemsType;
                    switch (typ)
                    {
                        case ClassType.TASK:
                            ValdeTra.Support.Collections.ArrayList allTasks = new ValdeTra.Support.Collections.ArrayList();
                            ValdeTra.Support.Collections.ArrayList viewTasks = new ValdeTra.Support.Collections.ArrayList();
                            ValdeTra.Support.Collections.ArrayList ids = new ValdeTra.Support.Collections.ArrayList();
                            MPPRelationList allRels = new MPPRelationList();
                            // New lists are used because GetTasks clears its arguments. Passing
                            // the stored lists would erase the snapshot before SetTasks reads it.
                            GetTasks(allTasks, viewTasks, ids, allRels);
                            SetTasks();
                            mAllTasks = allTasks;
                            mViewTasks = viewTasks;
                            mIds = ids;
                            mAllRels = allRels;
                            break;
                        case ClassType.RESOURCE:
                            ValdeTra.Support.Collections.ArrayList allRess = new ValdeTra.Support.Collections.ArrayList();
                            ValdeTra.Support.Collections.ArrayList viewRess = new ValdeTra.Support.Collections.ArrayList();
                            ValdeTra.Support.Collections.ArrayList rids = new ValdeTra.Support.Collections.ArrayList();
                            GetResources(allRess, viewRess, rids);
                            SetResources();
                            mAllResources = allRess;
                            mViewResources = viewRess;
                            mRIds = rids;
                            break;
                    }
                    break;
                case ActionType.Column:
                    {
                        Table tmpTable = new Table();
                        // The current table is captured before the stored columns are written
                        // back, so the next switch can restore it.
                        GetTable(tmpTable);
                        SetTable(mTable);
                        mTable = tmpTable;
                        break;
                    }
                case ActionType.Style:
                    List<TextStyle> tmpStyle = new List<TextStyle>();
                    SortedDictionary<int, Format> tmpStyleEx = new SortedDictionary<int, Format>();
                    // The current styles go into new collections first, because SetStyles still
                    // reads the stored ones.
                    GetStyles(tmpStyle, tmpStyleEx);
                    SetStyles(mStyles, mStylesExceptions);
                    mStyles = tmpStyle;
                    mStylesExceptions = tmpStyleEx;
                    break;
            }
        }
    }
}
