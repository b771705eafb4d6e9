namespace ValdeTra.Mpp { public partial class Timescale {} }
