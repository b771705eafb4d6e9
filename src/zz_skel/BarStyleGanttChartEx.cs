namespace ValdeTra.Mpp { public partial class BarStyleGanttChartEx {} }
