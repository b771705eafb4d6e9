namespace ValdeTra.Mpp { public partial class GanttLayout {} }
