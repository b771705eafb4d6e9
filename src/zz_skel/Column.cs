namespace ValdeTra.Mpp { public partial class Column {} }
