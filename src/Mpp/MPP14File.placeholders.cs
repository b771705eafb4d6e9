using ValdeTra.poifs.filesystem;

namespace ValdeTra.Mpp {
	// Placeholders for the readers of the other parts, so that this branch builds alone. The lead
	// deletes this file when merging.
	internal partial class MPP14File {
		internal void processSummaryInformation(MPPFile file, POIFSFileSystem fs) { }
		internal void processProps114(MPPFile file, DirectoryEntry dir) { }
		internal void processCalendars(MPPFile file, DirectoryEntry dir) { }
		internal void processResources(MPPFile file, DirectoryEntry dir) { }
		internal void processSprints(MPPFile file, DirectoryEntry dir) { }
		internal void processBoardColumns(MPPFile file, DirectoryEntry dir) { }
		internal void processProps214(MPPFile file, DirectoryEntry dir) { }
		internal void processViews(MPPFile file, DirectoryEntry dir) { }
		internal void processTables(MPPFile file, DirectoryEntry dir) { }
		internal void processUpdateAndHistory(MPPFile file, POIFSFileSystem fs) { }
	}
}
