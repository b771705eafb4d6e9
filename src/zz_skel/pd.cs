namespace ValdeTra.Mpp.PrimitiveDefinitions { }
