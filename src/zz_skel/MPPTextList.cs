namespace ValdeTra.Mpp { public partial class MPPTextList {} }
