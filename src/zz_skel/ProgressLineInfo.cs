namespace ValdeTra.Mpp { public partial class ProgressLineInfo {} }
