using System;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Sizes, offsets and Var2Data keys of the MPP 14 blocks. Several are used beyond their
		/// name: ASSIGNMENT_START (12) is also the VarMeta item size and the size of a key header
		/// (length, id, type); ASSIGNMENT_ACTUAL_COST (110) is the size of an assignment record in
		/// FixedData, the size ResourceAssignment.AddAssignmentFixedMeta counts for each one;
		/// ASSIGNMENT_RESUME_DATE (20) and ASSIGNMENT_BASELINE_START (36) are where the filter
		/// criteria start in a CFilter Var2Data block and the size of one criterion;
		/// ASSIGNMENT_RTF_NOTES_KEY (71) is the size of one group-by clause in CGrouping.
		/// </summary>
		private const int ASSIGNMENT_START = 12;
		private const int ASSIGNMENT_RESUME_DATE = 20;
		private const int ASSIGNMENT_BASELINE_START = 36;
		private const int ASSIGNMENT_UNITS = 54;
		private const int ASSIGNMENT_WORK = 62;
		private const int ASSIGNMENT_RTF_NOTES_KEY = 71;
		private const int ASSIGNMENT_ACTUAL_COST = 110;
		/// <summary>
		/// Where the English name of a group lies when bit 8 of byte 118 of its CGrouping record is
		/// set (136 otherwise). Not settled by any writer here; to be checked against a file.
		/// </summary>
		private const int ASSIGNMENT_BASELINE_COST = 120;

		/// <summary>
		/// Var2Data keys of an assignment, as ResourceAssignment writes them: the remaining and
		/// past time-phased data and the creation date.
		/// </summary>
		private const int ASSIGNMENT_DATA_REMAINING_KEY = 49;
		private const int ASSIGNMENT_DATA_PAST_KEY = 50;
		private const int ASSIGNMENT_DATA_CREATED_KEY = 634;

		/// <summary>The file being read.</summary>
		internal MPPFile mFile;

		/// <summary>
		/// The field a task filter or group names, undoing ViewData.SwitchScheduled: 1285, 1286
		/// and 1287 in the file are fields 35, 36 and 29. Other numbers pass through.
		/// </summary>
		private int SwitchScheduled(int field) {
			switch (field) {
				case 1285:
					return 35;
				case 1286:
					return 36;
				case 1287:
					return 29;
			}
			return field;
		}

		/// <summary>
		/// Builds the time-phased data of an assignment from its dataPast and dataRemaining
		/// blocks. Part of the .mpp reader, a later issue.
		/// </summary>
		private void processTimePhasedData14(MPPFile file, ResourceAssignment assignment) {
			throw new NotImplementedException();
		}
	}
}
