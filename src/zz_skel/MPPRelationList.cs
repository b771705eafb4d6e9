namespace ValdeTra.Mpp { public partial class MPPRelationList {} }
