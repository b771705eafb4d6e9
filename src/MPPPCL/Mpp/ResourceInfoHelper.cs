/*
 * Brings a Resource's text fields in line with the values held in a Model and reports whether
 * anything changed. PerformCheck stores the model, then runs one compare-and-set step per field.
 * Each step reads both sides through GetRightValue, leaves the field alone when they match, and
 * otherwise writes the model's value with Resource.SetField. The model must be given through
 * PerformCheck before any step runs, since every step reads ResourceModel.
 */
using ValdeTra.Mpp;
using System;
using ValdeTra.Support;
using MPXJ = ValdeTra.Support;

namespace ValdeTra.MPPPCL.Mpp
{
    public class ResourceInfoHelper
    {
        public Resource Resource { get; set; }
        public Model ResourceModel { get; set; }

        public ResourceInfoHelper(Resource resource)
        {
            Resource = resource;
        }

        public bool PerformCheck(Model model) {
            this.ResourceModel = model;
            // The non-short-circuit | makes every step run even after an earlier one returns true;
            // with || a change to the notes would leave all later fields unsynced. The result is
            // true when at least one field was written.
            return SetResourceNotesIfNeeded() |
                SetResourceMaterialLabelIfNeeded() |
                SetResourceGroupIfNeeded() |
                SetResourceCodeIfNeeded() |
                SetResourceEmailIfNeeded() |
                SetResourceInitialsIfNeeded() |
                SetResourceTypeIfNeeded() |
                SetResourceNameIfNeeded();
        }

        /// <summary>
        /// Null and empty compare alike, so a null on one side and "" on the other counts as no
        /// change, and a null model value is written as an empty string.
        /// </summary>
        private string GetRightValue(string value) {
            return value ?? string.Empty;
        }
        private bool SetResourceNotesIfNeeded() {
            var valueInModel = GetRightValue(ResourceModel.Notes);
            var valueInResource = GetRightValue(Resource.Notes);

            // string.Equals is ordinal and case-sensitive, so "Ann" and "ann" differ and the
            // model's casing is written.
            if (valueInModel.Equals(valueInResource)) {
                return false;
            }
            Resource.SetField(Resource.C_NOTES, valueInModel);
            return true;
        }
        private bool SetResourceMaterialLabelIfNeeded() {
            var valueInModel = GetRightValue(ResourceModel.MaterialLabel);
            var valueInResource = GetRightValue(Resource.MaterialLabel);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_MATERIAL_LABEL, valueInModel);
            return true;
        }
        private bool SetResourceGroupIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Group);
            var valueInResource = GetRightValue(Resource.Group);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_GROUP, valueInModel);
            return true;
        }
        private bool SetResourceCodeIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Code);
            var valueInResource = GetRightValue(Resource.Code);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_CODE, valueInModel);
            return true;
        }
        private bool SetResourceEmailIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Email);
            var valueInResource = GetRightValue(Resource.EmailAddress);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_EMAILADDRESS, valueInModel);
            return true;
        }
        private bool SetResourceInitialsIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Initials);
            var valueInResource = GetRightValue(Resource.Initials);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_INITIALS, valueInModel);
            return true;
        }
        private bool SetResourceTypeIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Type);
            // The resource's Type is compared through its ToString form, so the model must hold
            // that exact text for this step to report no change.
            var valueInResource = GetRightValue(Resource.Type.ToString());

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_TYPE, valueInModel);
            return true;
        }
        private bool SetResourceNameIfNeeded()
        {
            var valueInModel = GetRightValue(ResourceModel.Name);
            var valueInResource = GetRightValue(Resource.Name);

            if (valueInModel.Equals(valueInResource))
            {
                return false;
            }
            Resource.SetField(Resource.C_NAME, valueInModel);
            return true;
        }

        /// <summary>
        /// Plain text snapshot of the fields to apply; any property left null is treated as empty.
        /// </summary>
        public class Model {
            public string Name { get; set; }
            public string Type { get; set; }
            public string Initials { get; set; }
            public string Email { get; set; }
            public string Code { get; set; }
            public string Group { get; set; }
            public string MaterialLabel { get; set; }
            public string Notes { get; set; }
        }
    }
}
