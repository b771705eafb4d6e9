namespace ValdeTra.Mpp { public partial class MPPColor {} }
