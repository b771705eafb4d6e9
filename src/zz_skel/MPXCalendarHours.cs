namespace ValdeTra.Mpp { public partial class MPXCalendarHours {} }
