/*
 * Holds the user's project-schedule export options as four flags and a layer name. It supplies
 * value equality over all five fields. The export logic reads exportByDepartment, exportNewItems
 * and newItemLayerName to filter blocks.
 */
using Newtonsoft.Json;
using System;

namespace WelnoLin.Model
{
    public class ProjectScheduleExportConfigurationSettings : IEquatable<ProjectScheduleExportConfigurationSettings>
    {
        public bool exportByDepartment { get; set; }
        public bool exportWholeStore { get; set; }
        public bool exportAllItems { get; set; }
        public bool exportNewItems { get; set; }
        public string newItemLayerName { get; set; }

        /// <summary>
        /// Returns false for null or for any differing field. Layer names compare case-sensitively,
        /// so "New" and "NEW" are not equal.
        /// </summary>
        public bool Equals(ProjectScheduleExportConfigurationSettings other)
        {
            if(other == null)
            {
                return false;
            }
            if(this.exportAllItems != other.exportAllItems)
            {
                return false;
            }
            if (this.exportByDepartment != other.exportByDepartment)
            {
                return false;
            }
            if (this.exportNewItems != other.exportNewItems)
            {
                return false;
            }
            if (this.exportWholeStore != other.exportWholeStore)
            {
                return false;
            }
            if(this.newItemLayerName != other.newItemLayerName)
            {
                return false;
            }
            return true;
        }
    }

}
