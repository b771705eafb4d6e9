namespace ValdeTra.Mpp { public partial class RecurringTask {} }
