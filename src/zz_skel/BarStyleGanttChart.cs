namespace ValdeTra.Mpp { public partial class BarStyleGanttChart {} }
