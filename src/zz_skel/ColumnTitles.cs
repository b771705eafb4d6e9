namespace ValdeTra.Mpp { public partial class ColumnTitles {} }
