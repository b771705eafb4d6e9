namespace ValdeTra.Mpp { public partial class Sort {} }
