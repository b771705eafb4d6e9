namespace ValdeTra.Mpp { public partial class FileCreationRecord {} }
