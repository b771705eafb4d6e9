/*
 * Builds a resource's combined load profile from the time-phased data (TPD) of its assignments.
 * Add records a start and a finish interval item for each TPD, first dropping any items of the
 * same assignment. ProcessIntervalItems sorts those items and sweeps them, appending to the base
 * collection one TPD for each span with a positive running peak. The interval queries then scan
 * the base collection, so they reflect only what has been processed. ClearAll empties both the
 * base collection and the item list.
 */
using System;
using System.Linq;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    public class ResourceTPDCollection : TPDCollection
    {
        private Resource m_ParentResource;
        /// <summary>
        /// Raw start/finish items awaiting ProcessIntervalItems; each one's Tag must be a TPD,
        /// because Remove casts it.
        /// </summary>
        public ArrayList m_IntervalItems;
        internal Resource ParentResource
        {
            get { return m_ParentResource; }
        }

        internal ResourceTPDCollection(Resource _res)
        {
            m_ParentResource = _res;
            m_IntervalItems = new ArrayList();
        }

        /// <summary>
        /// Two items per TPD: its peak is added at Start and subtracted at Finish during the sweep.
        /// </summary>
        public void Add(TPD _tpd)
        {
            // Make sure it's not already there
            Remove(_tpd);
            m_IntervalItems.Add(new ResourceIntervalItem(_tpd.Start, _tpd.Peak, IntervalItemTypes.Start, _tpd.IsDataPast, _tpd));
            m_IntervalItems.Add(new ResourceIntervalItem(_tpd.Finish, _tpd.Peak, IntervalItemTypes.Finish, _tpd.IsDataPast, _tpd));
        }

        public void Remove(TPD _tpd)
        {
            // Matches on ParentAssignment by reference, so every item of that assignment goes, not
            // only this TPD's two items. The cast to object bypasses any overloaded equality
            // operator.
            m_IntervalItems = new ArrayList(m_IntervalItems.Where(x => (object)((TPD)((ResourceIntervalItem)x).Tag).ParentAssignment != (object)_tpd.ParentAssignment).ToList());
        }

        public void ClearAll()
        {
            // The base collection holds the processed segments; clearing only the items would
            // leave stale segments queryable.
            base.Clear();
            m_IntervalItems.Clear();
        }

        /// <summary>
        /// This func. takes the stored interval items and adds them to the base collection using the interval finding functions.
        /// Since it's SLOW as all get out, we should only call this when we really need it
        /// </summary>
        public void ProcessIntervalItems()
        {
            // With fewer than two items no span can be formed, so nothing is added.
            if (m_IntervalItems.Count >= 2)
            {
                m_IntervalItems.Sort(new IntervalItemComparer());

                // The first sorted item seeds the running peak and the past/future counts.
                double cumPeak = ((ResourceIntervalItem)m_IntervalItems[0]).PeakValue;
                DateTime prevDate = ((ResourceIntervalItem)m_IntervalItems[0]).DateValue;
                DateTime curDate;
                TPD newTPD;
                ResourceIntervalItem curItem;

                int pastCount = 0;
                int futureCount = 0;

                if (((ResourceIntervalItem)m_IntervalItems[0]).IsDataPast)
                    pastCount++;
                else
                    futureCount++;

                // we sort the interval items, then go through them and add a new(non-interval) TPD to the base collection
                // for every change point in the values
                for (int y = 1; y < m_IntervalItems.Count; y++)
                {
                    curItem = ((ResourceIntervalItem)m_IntervalItems[y]);
                    curDate = curItem.DateValue;
                    // Items sharing a date emit nothing; they only adjust the totals. Example: A
                    // starts at 8 with peak 50 and B starts at 10 with peak 75; A finishes at 12
                    // and B at 14. That gives segments 8–10 at 50, 10–12 at 125 and 12–14 at 75.
                    if (curDate.Ticks > prevDate.Ticks)
                        if (cumPeak > 0)
                        {
                            // A segment has no assignment; it stands for the summed load of the
                            // resource.
                            newTPD = new TPD(0, 0, 0, 0, cumPeak, false, m_ParentResource.ResourceCalendar, (ResourceAssignment)null, m_ParentResource);
                            newTPD.Start = prevDate;
                            newTPD.Finish = curDate;
                            newTPD.IsFinishCalculated = true;

                            // If any overlapping item is future, the whole segment counts as
                            // future. Overallocation is computed only for such segments; past-only
                            // segments are never marked overallocated.
                            if (futureCount > 0)
                            {
                                newTPD.IsDataPast = false;
                                newTPD.Overallocated = newTPD.CalculateOverallocation();
                            }
                            else
                            {
                                newTPD.IsDataPast = true;
                                newTPD.Overallocated = false;
                            }
                            base.Add(newTPD);
                        }

                    prevDate = curDate;

                    if (curItem.Type == IntervalItemTypes.Start)
                    {
                        cumPeak += curItem.PeakValue;
                        if (curItem.IsDataPast)
                            pastCount++;
                        else
                            futureCount++;
                    }
                    else
                    {
                        cumPeak -= curItem.PeakValue;
                        if (curItem.IsDataPast)
                            pastCount--;
                        else
                            futureCount--;
                    }
                }
            }
        }
        /// <summary>
        /// Overlap is strict, so a TPD that ends exactly at _start or starts exactly at _finish is
        /// ignored.
        /// </summary>
        public bool GetIntervalOverallocation(DateTime _start,DateTime _finish)
        {
            bool value = false;
            foreach (TPD tempTPD in this)
                if (tempTPD.Finish.Ticks > _start.Ticks)
                    if (tempTPD.Start.Ticks < _finish.Ticks)
                        if (tempTPD.Overallocated)
                        {
                            value = true;
                            break;
                        }
            return value;
        }
 
        /// <summary>
        /// Takes the highest single peak among overlapping TPDs, not their sum, and returns 0 when
        /// none overlap.
        /// </summary>
        public double GetIntervalPeak(DateTime _start,DateTime _finish)
        {
            double totPeak = 0;

            foreach (TPD tempTPD in this)
                if (tempTPD.Finish.Ticks > _start.Ticks)
                    if (tempTPD.Start.Ticks < _finish.Ticks)
                        totPeak = Math.Max(totPeak, tempTPD.Peak);

            return totPeak;
        }
    }

    internal class ResourceIntervalItem : IntervalItem
    {
        private bool m_IsDataPast;
        internal bool IsDataPast
        {
            get { return m_IsDataPast; }
            set { m_IsDataPast = value; }
        }
        private object m_Tag;
        internal object Tag
        {
            get { return m_Tag; }
        }

        internal ResourceIntervalItem(DateTime _date, double _peak, IntervalItemTypes _type, bool _isPast)
        {
            m_DateValue = _date;
            m_PeakValue = _peak;
            m_Type = _type;
            m_IsDataPast = _isPast;
        }
        /// <summary>
        /// Remove relies on this overload: it needs the tag to be a TPD.
        /// </summary>
        internal ResourceIntervalItem(DateTime _date, double _peak, IntervalItemTypes _type, bool _isPast,object _tag)
        {
            m_DateValue = _date;
            m_PeakValue = _peak;
            m_Type = _type;
            m_IsDataPast = _isPast;
            m_Tag = _tag;
        }
    }

    internal class ResourceAvailability
    {
        internal DateTime From;
        internal DateTime To;
        internal long Units;
        /// <summary>
        /// Defaults cover the whole DateTime range with Units of 100.
        /// </summary>
        internal ResourceAvailability()
        {
            From = DateTime.MinValue;
            To = DateTime.MaxValue;
            Units = (long)100;
        }
    }
}
