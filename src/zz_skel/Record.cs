namespace ValdeTra.Mpp { public partial class Record {} }
