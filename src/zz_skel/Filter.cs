namespace ValdeTra.Mpp { public partial class Filter {} }
