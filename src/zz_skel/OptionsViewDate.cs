namespace ValdeTra.Mpp { public partial class OptionsViewDate {} }
