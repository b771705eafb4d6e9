namespace ValdeTra.Mpp { public partial class Resource {} }
