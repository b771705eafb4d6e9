namespace ValdeTra.Mpp { public partial class MPPTaskMode {} }
