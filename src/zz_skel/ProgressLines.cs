namespace ValdeTra.Mpp { public partial class ProgressLines {} }
