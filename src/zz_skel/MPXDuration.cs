namespace ValdeTra.Mpp { public partial class MPXDuration {} }
