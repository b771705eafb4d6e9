namespace ValdeTra.Mpp { public partial class TPLayout {} }
