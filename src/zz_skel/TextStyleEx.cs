namespace ValdeTra.Mpp { public partial class TextStyleEx {} }
