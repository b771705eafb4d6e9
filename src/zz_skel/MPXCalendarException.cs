namespace ValdeTra.Mpp { public partial class MPXCalendarException {} }
