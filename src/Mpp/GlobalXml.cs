/*
 * Holds a project's global template collections (calendars, filters, groups, tables and views)
 * together with the language of the file they came from. Init takes these collections from a
 * loaded MPPFile and marks the holder as filled. It then resets their IDs and sets one column
 * width in the localized resource usage view. Save wraps the same collections in a new MPPFile and
 * writes it to a stream. During that write, each view's mFile points at the new file, and
 * afterwards each view gets its previous file back.
 */
using ValdeTra.Support.Collections;
using System;
using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    public class GlobalXml
    {
        ////sorted list with all blocks
        private SortedList _List;
        //the available calendars
        private ArrayList _Calendars;
        //the available filters
        private ArrayList _Filters;
        //the available groups
        private ArrayList _Groups;
        //the available tables
        private ArrayList _Tables;
        //the available views
        private Dictionary<String, ViewData> _Views;
        /// <summary>
        /// True from construction until Init runs; Save does not change it.
        /// </summary>
        public Boolean Empty;
        //the language of the file the template was taken from
        private Lang _Lang;

        public ArrayList Calendars
        {
            get
            {
                return _Calendars;
            }
        }

        public ArrayList Filters
        {
            get
            {
                return _Filters;
            }
        }

        public ArrayList Groups
        {
            get
            {
                return _Groups;
            }
        }

        public ArrayList Tables
        {
            get
            {
                return _Tables;
            }
        }

        public Dictionary<String, ViewData> Views
        {
            get
            {
                return _Views;
            }
        }

        public GlobalXml()
        {
            _Calendars = new ArrayList();
            _Filters = new ArrayList();
            _Groups = new ArrayList();
            _Tables = new ArrayList();
            _Views = new Dictionary<string, ViewData>();
            Empty = true;
        }

        public void Init(MPPFile file)
        {
            _Calendars = file.BaseCalendars;
            _Filters = file.Filters;
            _Groups = file.Groups;
            _Tables = file.Tables;
            _Views = file.Views;
            _Lang = file.Lang;
            Empty = false;
            // SetIDS iterates the public properties, so it has to run after the fields are
            // assigned from the file.
            SetIDS();

            SetWidthForResourceNameColumnInResourceUsage(_Views, file);
        }

        public void Save(System.IO.Stream stream)
        {
            MPPFile file = new MPPFile();
            file.BaseCalendars = _Calendars;
            file.Filters = _Filters;
            file.Groups = _Groups;
            file.Tables = _Tables;
            file.Views = _Views;
            file.Lang = _Lang;
            // The views write themselves through the file being saved, then go back to their own.
            Dictionary<ViewData, MPPFile> owners = new Dictionary<ViewData, MPPFile>();
            foreach (ViewData vd in _Views.Values)
            {
                // The previous owner of each view is remembered, keyed by the view, so it can be
                // put back once SaveMPP returns.
                owners[vd] = vd.mFile;
                vd.mFile = file;
            }
            file.SaveMPP(stream);
            foreach (KeyValuePair<ViewData, MPPFile> owner in owners)
                owner.Key.mFile = owner.Value;
        }

        public void SetWidthForResourceNameColumnInResourceUsage(Dictionary<String, ViewData> views, MPPFile file)
        {
            foreach (KeyValuePair<String, ViewData> entry in views)
            {
                // The view key has to match exactly the localized name that the file's language
                // dictionary gives for the resource usage view. Views with any other key are left
                // alone.
                if (entry.Key.Equals(file.Lang.HPVDictionary["kView_Resource_Usage"].ToString()))
                {
                    Table tbl = entry.Value.Table;
                    if (tbl != null)
                    {
                        foreach (Column col in tbl.Columns)
                        {
                            // Only columns whose FieldType is 1 are changed; every other column
                            // keeps its width.
                            if (col.FieldType == 1)
                                col.Width = 32;
                        }
                    }
                }
            }
        }

        private void SetIDS()
        {
            // Calendars get sequential unique IDs in list order, for example 1000, 1001 and 1002
            // for three calendars. Every view, calendar, table, group and filter has its ID set to
            // -1.
            Int32 uid = 1000;

            foreach (ViewData vd in Views.Values) vd.ID = -1;
            foreach (MPXCalendar cal in Calendars)
            {
                cal.ID = -1;
                cal.UniqueID = uid;
                uid++;
            }
            foreach (Table tbl in Tables) tbl.ID = -1;
            foreach (Group grp in Groups) grp.ID = -1;
            foreach (Filter flt in Filters) flt.ID = -1;
        }


    }
}
