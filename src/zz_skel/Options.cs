namespace ValdeTra.Mpp { public partial class Options {} }
