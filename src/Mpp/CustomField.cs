namespace ValdeTra.Mpp
{
    /// <summary>
    /// The definition of a custom field (Custom Fields dialog): its alias, whether it holds a
    /// value list or a formula, how summary rows get their value, and whether it shows data
    /// or graphical indicators.
    /// </summary>
    public class CustomField
    {
        /// <summary>
        /// Custom attributes: none, a value list or a formula
        /// </summary>
        public enum CustomAttributes
        {
            None
        }

        /// <summary>
        /// Calculation for task and group summary rows
        /// </summary>
        public enum Calculations
        {
            None
        }

        /// <summary>
        /// Rollup function used when summary rows roll up
        /// </summary>
        public enum Rollups
        {
            Maximum
        }

        /// <summary>
        /// Values to display: the data or graphical indicators
        /// </summary>
        public enum Values
        {
            Data,
            GraphicalIndicators
        }

        /// <summary>
        /// Alias of the field; empty when it has none
        /// </summary>
        public string Name { get; set; }
        public CustomAttributes CustomAttribute { get; set; }
        public Calculations Calculation { get; set; }
        public Rollups Rollup { get; set; }
        public Values Value { get; set; }

        /// <summary>
        /// The indicators shown when Value is GraphicalIndicators
        /// </summary>
        public GraphicalIndicators Indicators { get; set; }

        /// <summary>
        /// True once the field is customised: it has an alias or shows graphical indicators
        /// </summary>
        public bool IsSet
        {
            get { return !string.IsNullOrEmpty(Name) || Value != Values.Data; }
        }
    }
}
