namespace ValdeTra.Mpp { public partial class ResourcePoolInfo {} }
