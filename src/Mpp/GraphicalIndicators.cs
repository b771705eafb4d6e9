using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The graphical indicators of a custom field: for non-summary rows, summary rows and the
    /// project summary, a list of tests, each showing an image when a cell's value passes it.
    /// </summary>
    public class GraphicalIndicators
    {
        public enum TestTypes { EQUALS, CONTAINS }

        /// <summary>
        /// One test: the image shown when the cell passes Test against Values.
        /// </summary>
        public class Row
        {
            public int ImageID;
            public TestTypes Test;
            public ArrayList Values;
        }

        /// <summary>
        /// A value a row tests against.
        /// </summary>
        public class Value
        {
            public enum ValueTypes { VALUE }

            public string Data;
            public ValueTypes ValueType;
        }

        private readonly int m_fieldID;
        private readonly bool m_resource;

        /// <summary>
        /// Indicators for the custom field with this id, of a resource field or a task field.
        /// </summary>
        public GraphicalIndicators(int fieldID, bool resource)
        {
            m_fieldID = fieldID;
            m_resource = resource;
        }

        /// <summary>
        /// Whether the cell's value is shown in the indicator's tooltip.
        /// </summary>
        public bool ShowValues;

        /// <summary>
        /// The three row lists below, in that order.
        /// </summary>
        public ArrayList Criterias;
        public ArrayList NonsummaryRows;
        public ArrayList SummaryRows;
        public ArrayList ProjectSummary;
    }
}
