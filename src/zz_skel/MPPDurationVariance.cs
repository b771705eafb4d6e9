namespace ValdeTra.Mpp { public partial class MPPDurationVariance {} }
