namespace ValdeTra.Mpp { public partial class MPPWorkContour {} }
