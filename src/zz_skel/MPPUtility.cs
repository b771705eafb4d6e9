namespace ValdeTra.Mpp { public partial class MPPUtility {} }
