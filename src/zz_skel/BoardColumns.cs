namespace ValdeTra.Mpp { public partial class BoardColumns {} }
