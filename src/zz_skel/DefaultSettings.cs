namespace ValdeTra.Mpp { public partial class DefaultSettings {} }
