namespace ValdeTra.Mpp { public partial class TPD {} }
