namespace ValdeTra.Mpp { public partial class MPPRelation {} }
