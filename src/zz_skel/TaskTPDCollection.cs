namespace ValdeTra.Mpp { public partial class TaskTPDCollection {} }
