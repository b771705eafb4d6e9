namespace ValdeTra.Mpp { public partial class DdeOleClientLinks {} }
