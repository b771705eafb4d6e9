namespace ValdeTra.Mpp { public partial class MPPEarnedValueMethod {} }
