namespace ValdeTra.Mpp { public partial class SubprojectsInfo {} }
