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
		/// Builds the time-phased intervals of an assignment from its dataPast and dataRemaining
		/// blocks, as ResourceAssignment.GetPastData and GetRemainingData write them: durations
		/// in 80ths of a working minute, work in thousandths of a minute, units in 160000ths
		/// (10000ths in the past block). The past work runs from the start; the remaining work
		/// from the resume date (the start without progress), in one stretch, or, when the block
		/// counts entries at offset 0, in 28-byte stretches from offset 44 that each end at their
		/// duration from the start with their own units (0 over a split).
		/// </summary>
		private void processTimePhasedData14(MPPFile file, ResourceAssignment assignment) {
			assignment.TimePhasedAssignmentsIntervals.Clear();
			MPXCalendar calendar = assignment.Calendar ?? file.GetProjectCalendar();
			DateTime start = assignment.Start.Date;
			if (calendar == null || start == DateTime.MinValue) {
				return;
			}
			byte[] past = assignment.dataPast;
			if (past != null && past.Length >= 28 && MPPUtility.getInt(past, 24) > 0) {
				double minutes = MPPUtility.getInt(past, 24) / 80.0;
				addTimePhasedData(assignment, 1, MPPUtility.getDouble(past, 8) / 10000.0, MPPUtility.getDouble(past, 16) / 1000.0,
					start, calendar.getDate(start, TimeSpan.FromMinutes(minutes)));
			}
			byte[] remaining = assignment.dataRemaining;
			if (remaining == null || remaining.Length < 28) {
				return;
			}
			int count = MPPUtility.getShort(remaining, 0);
			if (count == 0) {
				DateTime from = (past != null && assignment.resumeDate > start) ? assignment.resumeDate : start;
				double minutes = MPPUtility.getInt(remaining, 24) / 80.0;
				addTimePhasedData(assignment, 2, MPPUtility.getDouble(remaining, 8) / 160000.0, MPPUtility.getDouble(remaining, 16) / 1000.0,
					from, calendar.getDate(from, TimeSpan.FromMinutes(minutes)));
				return;
			}
			double previous = 0;
			double work = 0;
			for (int i = 0; i < count && 44 + i * 28 + 28 <= remaining.Length; i++) {
				int offset = 44 + i * 28;
				double until = MPPUtility.getInt(remaining, offset + 24) / 80.0;
				double total = MPPUtility.getDouble(remaining, offset) / 1000.0;
				double units = MPPUtility.getDouble(remaining, offset + 8) / 160000.0;
				if (units > 0 && until > previous) {
					addTimePhasedData(assignment, 2, units, total - work, calendar.getDate(start, TimeSpan.FromMinutes(previous)),
						calendar.getDate(start, TimeSpan.FromMinutes(until)));
				}
				previous = until;
				work = total;
			}
		}

		private void addTimePhasedData(ResourceAssignment assignment, int type, double peak, double minutes, DateTime start, DateTime end) {
			assignment.TimePhasedAssignmentsIntervals.Add(assignment.TimePhasedAssignmentsIntervals.Count,
				new TimePhasedData(type, peak, minutes, start, end));
		}
	}
}
