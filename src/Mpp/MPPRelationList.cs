using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The predecessors or successors of one task. As text (the Predecessors column) each link is
    /// the ID of the other task, then the type when it is not FS or when there is a lag, then the
    /// lag with its sign: "2", "3SS", "4FS+2d", "5FF-1d". Links are separated by the file's list
    /// delimiter; ',' and ';' are accepted too when reading.
    /// </summary>
    public class MPPRelationList : IEnumerable<MPPRelation>
    {
        private static readonly Regex RelationPattern = new Regex(
            @"^\s*(\d+)\s*(FS|SS|FF|SF)?\s*(?:([+-])\s*(\S.*?))?\s*$", RegexOptions.IgnoreCase);

        private readonly List<MPPRelation> m_list = new List<MPPRelation>();
        private MPPFile m_file;

        public MPPRelationList()
        {
        }

        /// <summary>
        /// Reads the Predecessors column text. An item that does not parse, names no task of the
        /// file or has a lag that is not a duration is left out.
        /// </summary>
        public MPPRelationList(MPPFile file, string text)
        {
            m_file = file;
            if (String.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (string item in text.Split(new char[] { file.Delimiter, ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Match m = RelationPattern.Match(item);
                if (!m.Success)
                {
                    continue;
                }
                Task task = file.getTaskByID(Int32.Parse(m.Groups[1].Value));
                if (task == null)
                {
                    continue;
                }
                MPPRelation rel = new MPPRelation(file);
                rel.RelTask = task;
                rel.Type = ParseType(m.Groups[2].Value);
                if (m.Groups[4].Success)
                {
                    MPPDuration lag = new MPPDuration(file, (m.Groups[3].Value == "-" ? "-" : "") + m.Groups[4].Value);
                    if (!lag.correct)
                    {
                        continue;
                    }
                    rel.Duration = lag;
                }
                m_list.Add(rel);
            }
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public MPPRelation this[int index]
        {
            get { return m_list[index]; }
        }

        public void add(MPPRelation relation)
        {
            m_list.Add(relation);
        }

        public void remove(MPPRelation relation)
        {
            m_list.Remove(relation);
        }

        public void removeAll()
        {
            m_list.Clear();
        }

        /// <summary>
        /// The links in order; a copy, so the list may change while it is walked.
        /// </summary>
        public IEnumerable<MPPRelation> iterator()
        {
            return m_list.ToArray();
        }

        /// <summary>
        /// The first link whose other end is task, or null.
        /// </summary>
        public MPPRelation RelationForTask(Task task)
        {
            return m_list.Find(rel => rel.RelTask == task);
        }

        public IEnumerator<MPPRelation> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return ToString(RelationTypeEnum.ID);
        }

        /// <summary>
        /// The column text, naming the other tasks by unique ID or WBS code when asked; ID
        /// otherwise.
        /// </summary>
        public string ToString(RelationTypeEnum type)
        {
            StringBuilder sb = new StringBuilder();
            foreach (MPPRelation rel in m_list)
            {
                if (sb.Length > 0)
                {
                    MPPFile file = m_file ?? rel.ParentFile;
                    sb.Append(file != null && file.Delimiter != '\0' ? file.Delimiter : ',');
                }
                switch (type)
                {
                    case RelationTypeEnum.UNIQUEID:
                        sb.Append(rel.RelTask.UniqueID);
                        break;
                    case RelationTypeEnum.WBS:
                        sb.Append(rel.RelTask.WBS);
                        break;
                    default:
                        sb.Append(rel.RelTask.ID);
                        break;
                }
                bool lag = rel.Duration != null && rel.Duration.Duration != 0;
                if (lag || rel.Type != RelationEnum.FINISH_START)
                {
                    sb.Append(MPPRelation.TypeText(rel.Type));
                }
                if (lag)
                {
                    if (rel.Duration.Duration > 0)
                    {
                        sb.Append('+');
                    }
                    sb.Append(rel.Duration.ToString());
                }
            }
            return sb.ToString();
        }

        private static RelationEnum ParseType(string text)
        {
            switch (text.ToUpperInvariant())
            {
                case "FF":
                    return RelationEnum.FINISH_FINISH;
                case "SF":
                    return RelationEnum.START_FINISH;
                case "SS":
                    return RelationEnum.START_START;
                default:
                    return RelationEnum.FINISH_START;
            }
        }
    }
}
