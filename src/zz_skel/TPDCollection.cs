namespace ValdeTra.Mpp { public partial class TPDCollection {} }
