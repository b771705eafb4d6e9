namespace ValdeTra.Mpp { public partial class MPPAccrueType {} }
