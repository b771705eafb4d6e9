namespace ValdeTra.Mpp { public partial class DateTimeSettings {} }
