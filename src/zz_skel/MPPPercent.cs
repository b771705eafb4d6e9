namespace ValdeTra.Mpp { public partial class MPPPercent {} }
