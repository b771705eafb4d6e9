namespace ValdeTra.Mpp { public partial class Format {} }
