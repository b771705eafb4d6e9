namespace ValdeTra.Mpp { public partial class MPPBookingType {} }
