/*
 * Checks the Equals of the export settings, which the dialog uses to notice edits. Two separately
 * built copies with the same five values compare equal, null compares unequal, and a change to any
 * single one of the five settings makes the copies differ.
 */
using System;
using WelnoLin.Model;
using Xunit;

namespace WelnoLin.Tests
{
    public class ExportSettingsTests
    {
        private static ProjectScheduleExportConfigurationSettings Loaded() => new ProjectScheduleExportConfigurationSettings
        {
            exportByDepartment = true,
            exportWholeStore = false,
            exportAllItems = false,
            exportNewItems = true,
            newItemLayerName = "NEW"
        };

        [Fact]
        public void TheDialogSeesAChangeInAnyOfTheFiveSettings()
        {
            Assert.True(Loaded().Equals(Loaded()));
            Assert.False(Loaded().Equals(null));
            // Each change goes to a fresh copy, so exactly one field differs at a time. The last
            // change only lowers the case of "NEW", so the layer name must be compared
            // case-sensitively.
            foreach (Action<ProjectScheduleExportConfigurationSettings> change in new Action<ProjectScheduleExportConfigurationSettings>[] {
                s => s.exportByDepartment = false,
                s => s.exportWholeStore = true,
                s => s.exportAllItems = true,
                s => s.exportNewItems = false,
                s => s.newItemLayerName = "new" })
            {
                ProjectScheduleExportConfigurationSettings edited = Loaded();
                change(edited);
                Assert.False(edited.Equals(Loaded()));
            }
        }
    }
}
