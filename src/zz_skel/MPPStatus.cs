namespace ValdeTra.Mpp { public partial class MPPStatus {} }
