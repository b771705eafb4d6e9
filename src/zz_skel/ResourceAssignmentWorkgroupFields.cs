namespace ValdeTra.Mpp { public partial class ResourceAssignmentWorkgroupFields {} }
