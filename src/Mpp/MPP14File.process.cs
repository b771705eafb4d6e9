using ValdeTra.poifs.filesystem;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Reads an .mpp file into file: the project data of "   114" (properties, calendars,
		/// resources, tasks, assignments, sprints, board columns), then the layout data of
		/// "   214" (links, fonts, views, tables, filters, groups), then the update and history
		/// documents of the root. Each step may look up what an earlier one read.
		/// </summary>
		internal void process(MPPFile file, POIFSFileSystem fs) {
			mFile = file;
			// This engine writes the 2013 layout of the assignment records.
			file.IsFrom2013 = true;
			DirectoryEntry dir114 = (DirectoryEntry)fs.Root.getEntry("   114");
			DirectoryEntry dir214 = (DirectoryEntry)fs.Root.getEntry("   214");

			processSummaryInformation(file, fs);
			processProps114(file, dir114);
			processCalendars(file, dir114);
			processResources(file, dir114);
			// Sprints and board columns come before the tasks, which start in the first of each.
			processSprints(file, dir114);
			processBoardColumns(file, dir114);
			processTasks(file, dir114);
			processAssignments(file, dir114);
			processAssignmentRPData(file, dir114);
			processRelations(file, dir214);
			processProps214(file, dir214);
			process_214_CEdl(file, dir214);
			processViews(file, dir214);
			processTables(file, dir214);
			process_214_CFilter(file, dir214);
			process_214_CGrouping(file, dir214);
			processUpdateAndHistory(file, fs);
		}
	}
}
