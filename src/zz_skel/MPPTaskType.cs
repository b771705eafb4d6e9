namespace ValdeTra.Mpp { public partial class MPPTaskType {} }
