/*
 * Plain settable copy of an MPPWork (raw MppValue, work amount, unit and material label) that
 * SharedMPPFieldUtils can fill from JSON and GetMPPWork turns back into an MPPWork for a given
 * file.
 */
using System;
using ValdeTra.Mpp;

namespace ValdeTra.support.SharedMPPFieldTypes
{
    public class SWork
    {
        public double MppWork { get; set; }

        public decimal Work { get; set; }

        public TimeUnitsEnum Type { get; set; }

        public string ResourceMaterialLabel { get; set; }

        public SWork()
        {
        }

        public SWork(MPPWork mppWork)
        {
            MppWork = mppWork.MppValue;
            Work = mppWork.Work;
            Type = mppWork.Type;
            // An empty label is stored as null, and GetMPPWork turns null back into "", so after a
            // round trip an empty label is an empty string.
            ResourceMaterialLabel = string.IsNullOrEmpty(mppWork.ResourceMaterialLabel) ? null : mppWork.ResourceMaterialLabel;
        }

        /// <summary>
        /// convert to MPP
        /// </summary>
        /// <param name="file">From where mpp instance was created</param>
        public MPPWork GetMPPWork(MPPFile file)
        {
            return new MPPWork(file, MppWork, Work, Type) { ResourceMaterialLabel = ResourceMaterialLabel ?? ""};
        }
    }
}
