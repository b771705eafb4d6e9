namespace ValdeTra.Mpp { public partial class CurrencySettings {} }
