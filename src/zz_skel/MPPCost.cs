namespace ValdeTra.Mpp { public partial class MPPCost {} }
