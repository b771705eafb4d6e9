namespace ValdeTra.Mpp.PrimitiveDefinitions { public partial class MPPDate {} }
