using System;
using ValdeTra.poifs.filesystem;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Reads the resources of TBkndRsc as Resource.SetData writes them: one FixedMeta item and
		/// one FixedData record per resource (see Resource.SetFixedFields), and its texts in
		/// Var2Data under the keys of Resource.varFields. The resources are added to the file in
		/// the order they were written; a resource's calendar is the calendar whose UniqueID its
		/// record holds, or else the resource calendar that names the resource (m_ResourceID).
		/// Calendars are read before this.
		/// </summary>
		internal void processResources(MPPFile file, DirectoryEntry dir114) {
			if (!dir114.hasEntry("TBkndRsc")) {
				return;
			}
			DirectoryEntry dir = (DirectoryEntry)dir114.getEntry("TBkndRsc");
			FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), Resource.FIXED_META_SIZE);
			FixedData fixedData = new FixedData(fixedMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
			VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")), ASSIGNMENT_START);
			Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));

			for (int loop = 0; loop < fixedMeta.ItemCount; loop++) {
				byte[] meta = fixedMeta.getByteArrayValue(loop);
				byte[] data = fixedData.getByteArrayValue(loop);
				if (data == null || data.Length < Resource.FIXED_DATA_SIZE) {
					continue;
				}

				Resource resource = file.addResource();
				resource.InitFields();
				resource.ID = MPPUtility.getInt(data, 0);
				resource.UniqueID = MPPUtility.getInt(data, 4);
				resource.IsNull = (MPPUtility.getByte(meta, 8) & 1) != 0;
				int uid = resource.UniqueID;

				// A value of 0 is no type or accrual: the defaults of InitFields stay.
				int type = MPPUtility.getInt(data, 8);
				if (Enum.IsDefined(typeof(MPPResourceTypeEnum), type)) {
					resource.Type = new MPPResourceType(file, (MPPResourceTypeEnum)type);
				}
				int accrueAt = MPPUtility.getInt(data, 12);
				if (Enum.IsDefined(typeof(MPPAccrueAtEnum), accrueAt)) {
					resource.AccrueAt = new MPPAccrueType(file, (MPPAccrueAtEnum)accrueAt);
				}
				resource.BookingType = new MPPBookingType(file, (MPPBookingTypeEnum)MPPUtility.getInt(data, 16));
				resource.Workgroup = new MPPWorkgroup(file, (MPPWorkgroupEnum)MPPUtility.getInt(data, 20));

				int calendarUniqueID = MPPUtility.getInt(data, 24);
				MPXCalendar calendar = null;
				if (calendarUniqueID != -1) {
					calendar = file.getCalendarByUniqueID(calendarUniqueID) ?? file.getBaseCalendarByUniqueID(calendarUniqueID);
				}
				if (calendar == null) {
					foreach (MPXCalendar c in file.Calendars) {
						if (!c.IsBaseCalendar && c.m_ResourceID == uid) {
							calendar = c;
						}
					}
				}
				if (calendar != null) {
					if (!calendar.IsBaseCalendar) {
						calendar.m_ResourceID = uid;
					}
					resource.ResourceCalendar = calendar;
				}

				int flags = MPPUtility.getInt(data, 28);
				for (int i = 0; i < 20; i++) {
					typeof(Resource).GetProperty("Flag" + (i + 1)).SetValue(resource, new MPPBool(file, (flags & (1 << i)) != 0));
				}

				// Costs are stored in hundredths; a rate is built from the amount itself.
				resource.StandardRate = new MPPRate(file, MPPUtility.getDouble(data, 32) / 100d);
				resource.StandardRate.HasUnits = !resource.IsMaterial();
				resource.OvertimeRate = new MPPRate(file, MPPUtility.getDouble(data, 40) / 100d);
				resource.CostPerUse = new MPPCost(file, MPPUtility.getDouble(data, 48));
				resource.BaselineCost = new MPPCost(file, MPPUtility.getDouble(data, 56));
				resource.Work = new MPPWork(file, MPPUtility.getDouble(data, 64));
				resource.RegularWork = new MPPWork(file, MPPUtility.getDouble(data, 72));
				resource.RemainingWork = new MPPWork(file, MPPUtility.getDouble(data, 80));
				resource.BaselineWork = new MPPWork(file, MPPUtility.getDouble(data, 88));

				// NA stands for no date: MaxValue for a start and MinValue for a finish, as
				// Resource.SetStartFinish leaves a resource without assignments.
				DateTime start = MPPUtility.getTimestamp(data, 96);
				resource.Start = new MPPDate(file, start == DateTime.MinValue ? DateTime.MaxValue : start);
				resource.Finish = new MPPDate(file, MPPUtility.getTimestamp(data, 100));
				resource.Created = new MPPDate(file, MPPUtility.getTimestamp(data, 104));
				resource.Overallocated = new MPPBool(file, MPPUtility.getByte(data, 108) != 0);
				resource.Assignment = new MPPBool(file, MPPUtility.getByte(data, 109) != 0);

				// An absent text keeps its InitFields value; only a null resource has no name.
				string name = getResourceText(varData, uid, Resource.C_NAME);
				resource.Name = name ?? (resource.IsNull ? null : string.Empty);
				resource.Initials = getResourceText(varData, uid, Resource.C_INITIALS) ?? resource.Initials;
				resource.Group = getResourceText(varData, uid, Resource.C_GROUP) ?? resource.Group;
				resource.Code = getResourceText(varData, uid, Resource.C_CODE) ?? resource.Code;
				resource.EmailAddress = getResourceText(varData, uid, Resource.C_EMAILADDRESS) ?? resource.EmailAddress;
				resource.MaterialLabel = getResourceText(varData, uid, Resource.C_MATERIAL_LABEL) ?? resource.MaterialLabel;

				byte[] notes = varData.getByteArray(uid, Resource.C_NOTES);
				if (notes != null) {
					MPPNote note = new MPPNote(MPPUtility.getString(notes));
					resource.Notes = note.RTFText;
					resource.NotesText = note.PlainText;
				}

				// The hyperlink block: a 12-byte header, then three texts, each after a 12-byte
				// key whose first int is the text's size in bytes.
				byte[] hyperlink = varData.getByteArray(uid, Resource.RESOURCE_HYPERLINK);
				if (hyperlink != null) {
					string[] texts = { "", "", "" };
					int index = 12;
					for (int i = 0; i < 3 && index + 12 <= hyperlink.Length; i++) {
						int size = MPPUtility.getInt(hyperlink, index);
						texts[i] = MPPUtility.getUnicodeString(hyperlink, index + 12, size);
						index += 12 + size;
					}
					resource.Hyperlink = texts[0];
					resource.HyperlinkAddress = texts[1];
					resource.HyperlinkSubAddress = texts[2];
				}
			}
		}

		/// <summary>
		/// A text of a resource from Var2Data, or null when the resource has none under the key.
		/// </summary>
		private string getResourceText(Var2Data varData, int uniqueID, int key) {
			byte[] bytes = varData.getByteArray(uniqueID, key);
			return bytes == null ? null : MPPUtility.getUnicodeString(bytes);
		}
	}
}
