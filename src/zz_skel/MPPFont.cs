namespace ValdeTra.Mpp { public partial class MPPFont {} }
