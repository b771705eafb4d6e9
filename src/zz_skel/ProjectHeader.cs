namespace ValdeTra.Mpp { public partial class ProjectHeader {} }
