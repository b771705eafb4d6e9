namespace ValdeTra.Mpp { public partial class OutlineCode {} }
