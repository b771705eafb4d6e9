namespace ValdeTra.Mpp { public partial class MPPWork {} }
