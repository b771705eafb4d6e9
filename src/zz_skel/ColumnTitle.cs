namespace ValdeTra.Mpp { public partial class ColumnTitle {} }
