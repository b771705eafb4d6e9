using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The graphical indicators of a custom field: for nonsummary rows, summary rows and the
    /// project summary, a list of test rows; the first row whose test the field's value passes
    /// gives the image shown.
    /// </summary>
    public class GraphicalIndicators
    {
        /// <summary>
        /// Tests a row applies to the field's value
        /// </summary>
        public enum TestTypes
        {
            EQUALS,
            CONTAINS
        }

        /// <summary>
        /// One test: the field's value compared by Test with Values gives image ImageID.
        /// </summary>
        public class Row
        {
            public int ImageID { get; set; }
            public TestTypes Test { get; set; }
            /// <summary>
            /// Value items to compare with
            /// </summary>
            public ArrayList Values { get; set; }
        }

        /// <summary>
        /// A value a row compares with.
        /// </summary>
        public class Value
        {
            /// <summary>
            /// Whether Data is a literal value or names a field
            /// </summary>
            public enum ValueTypes
            {
                VALUE
            }

            public object Data { get; set; }
            public ValueTypes ValueType { get; set; }
        }

        private int m_FieldID;
        private bool m_Resource;

        /// <summary>
        /// Indicators of the task field (resource field when resource is set) with the given id.
        /// </summary>
        public GraphicalIndicators(int fieldId, bool resource)
        {
            m_FieldID = fieldId;
            m_Resource = resource;
        }

        /// <summary>
        /// Show the data values in tool tips
        /// </summary>
        public bool ShowValues { get; set; }

        /// <summary>
        /// Rows (of type Row) for nonsummary rows, summary rows and the project summary
        /// </summary>
        public ArrayList NonsummaryRows { get; set; }
        public ArrayList SummaryRows { get; set; }
        public ArrayList ProjectSummary { get; set; }

        /// <summary>
        /// The three row lists together
        /// </summary>
        public ArrayList Criterias { get; set; }
    }
}
