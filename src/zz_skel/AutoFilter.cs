namespace ValdeTra.Mpp { public partial class AutoFilter {} }
