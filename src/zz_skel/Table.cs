namespace ValdeTra.Mpp { public partial class Table {} }
