namespace ValdeTra.Mpp { public partial class AssignmentTPDCollection {} }
