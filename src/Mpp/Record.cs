namespace ValdeTra.Mpp
{
    /// <summary>
    /// One line of an MPX file, handed to the record that it sets up. EMPTY_RECORD stands for a
    /// line with no fields, used when a record is made with its default values.
    /// </summary>
    public sealed class Record
    {
        public static readonly Record EMPTY_RECORD = new Record();

        private Record()
        {
        }
    }
}
