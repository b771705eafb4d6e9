namespace ValdeTra.Mpp { public partial class WBSCode {} }
