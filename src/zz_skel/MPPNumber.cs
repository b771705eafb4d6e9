namespace ValdeTra.Mpp.PrimitiveDefinitions { public partial class MPPNumber {} }
