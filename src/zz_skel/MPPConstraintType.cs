namespace ValdeTra.Mpp { public partial class MPPConstraintType {} }
