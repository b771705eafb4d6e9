namespace ValdeTra.Mpp { public partial class Task { public object Clone() { return null; } } }
