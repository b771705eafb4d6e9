namespace ValdeTra.Mpp { public partial class TextStyle {} }
