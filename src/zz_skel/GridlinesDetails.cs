namespace ValdeTra.Mpp { public partial class GridlinesDetails {} }
