namespace ValdeTra.Mpp { public partial class Comments {} }
