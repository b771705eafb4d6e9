namespace ValdeTra.Mpp { public partial class ProjectNames {} }
