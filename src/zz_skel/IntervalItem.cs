namespace ValdeTra.Mpp { public partial class IntervalItem {} }
