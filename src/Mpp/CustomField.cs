namespace ValdeTra.Mpp
{
    /// <summary>
    /// The settings of one task or resource custom field (Text1, Number3, ...): its own name,
    /// how its values are got and rolled up, and whether they show as graphical indicators.
    /// </summary>
    public class CustomField
    {
        public enum Calculations { None }

        public enum CustomAttributes { None }

        public enum Rollups { Maximum }

        /// <summary>
        /// What the field's cells show: the data itself (the default) or graphical indicators.
        /// </summary>
        public enum Values { Data, GraphicalIndicators }

        public string Name;
        public Calculations Calculation;
        public CustomAttributes CustomAttribute;
        public Rollups Rollup;
        public Values Value;
        public GraphicalIndicators Indicators;

        /// <summary>
        /// True once the field has been customised: named, calculated, given a value list, or
        /// shown as indicators.
        /// </summary>
        public bool IsSet
        {
            get
            {
                return !string.IsNullOrEmpty(Name) || Calculation != Calculations.None ||
                       CustomAttribute != CustomAttributes.None || Value != Values.Data;
            }
        }
    }
}
