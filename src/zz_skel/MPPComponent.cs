namespace ValdeTra.Mpp { public partial class MPPComponent {} }
