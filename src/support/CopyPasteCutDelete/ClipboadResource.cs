/*
 * Holds a snapshot of a resource's editable fields for the clipboard. SetFieldFrom copies them one
 * by one from a Resource, and both callers and the copying constructor use it. Most costs, rates
 * and baselines are kept as their ToString text, while OvertimeRate keeps the decimal Cost.
 */
using ValdeTra.Mpp;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class ClipboadResource
    {
        public string BaseCalendar;
        public string BaselineCost;
        public string BaselineWork;
        public MPPBookingTypeEnum BookingType;
        public string Code;
        public string CostPerUse;
        public string Group;
        public string Hyperlink;
        public string HyperlinkAddress;
        public string HyperlinkSubAddress;
        public string Initials;
        public string MaterialLabel;
        public string Name;
        public string Notes;
        public decimal OvertimeRate;
        public string StandardRate;
        public MPPResourceTypeEnum Type;
        public MPPWorkgroupEnum Workgroup;

        /// <summary>
        /// Builds the object without a Resource, as happens when ConvertFromJson deserializes
        /// clipboard JSON.
        /// </summary>
        public ClipboadResource() { }

        public ClipboadResource(Resource resource)
        {
            SetFieldFrom(resource);
        }

        public void SetFieldFrom(Resource resource)
        {
            Name = resource.Name;
            Initials = resource.Initials;
            Group = resource.Group;
            BaseCalendar = resource.BaseCalendar;
            StandardRate = resource.StandardRate.ToString();
            OvertimeRate = resource.OvertimeRate.Cost;
            Code = resource.Code;
            CostPerUse = resource.CostPerUse.ToString();
            Notes = resource.Notes;
            Hyperlink = resource.Hyperlink;
            HyperlinkAddress = resource.HyperlinkAddress;
            HyperlinkSubAddress = resource.HyperlinkSubAddress;
            // When the resource has no workgroup or booking type, that enum field keeps the value
            // it already held, which on a new object is the enum default.
            if (resource.Workgroup != null)
            {
                Workgroup = resource.Workgroup.Workgroup;
            }
            MaterialLabel = resource.MaterialLabel;
            Type = resource.Type.ResourceType;
            if (resource.BookingType != null)
            {
                BookingType = resource.BookingType.BookingType;
            }
            BaselineCost = resource.BaselineCost.ToString();
            BaselineWork = resource.BaselineWork.ToString();
        }
    }
}
