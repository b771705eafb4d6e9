namespace ValdeTra.Mpp { public partial class MPXRecord {} }
