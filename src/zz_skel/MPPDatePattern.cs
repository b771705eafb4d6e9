namespace ValdeTra.Mpp { public partial class MPPDatePattern {} }
