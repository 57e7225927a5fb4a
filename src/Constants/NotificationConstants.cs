/*
 * Collects the user-facing messages as string constants, so callers can refer to them by name.
 * ProjectSchedulingLogic imports them with a static using and shows them in message boxes or
 * writes them to the editor. Most of the constants are complete sentences, and several point the
 * user to the helpdesk. One constant is not a message at all: it is a sentinel value compared
 * against block data.
 */
using System.Linq;

namespace WelnoLin.Constants
{
    public class NotificationConstants
    {
        /// <summary>
        /// Shown when the user is not signed in, just before the block library is opened.
        /// </summary>
        public const string SignInPrompt = "Please sign-in via the CAD Block Library.";
        public const string UpdateComplete = "Update complete.";
        public const string NoChangesDetected = "No changes detected.";
        /// <summary>
        /// Shown when either the export settings or the deserialized block collection comes back
        /// null.
        /// </summary>
        public const string LoadDataError = "There was a problem processing the requested data. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string SelectRowPrompt = "Please select a row first.";
        public const string SelectedItemDisplayError = "There was a problem processsing the selected project. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string SaveJsonFileError = "There was a problem creating the JSON file. If this issue persists, please contact the IxreZa Helpdesk.";
        /// <summary>
        /// Shown when filtering by the user's settings leaves no blocks to export.
        /// </summary>
        public const string NoBlocksFoundBySettingsPrompt = "No block matches found based on your settings. If you were expecting data to be sent to the your project schedule please check your settings and ensure that the correct options have been set.";
        public const string NoBlocksFoundPrompt = "No blocks available to export.";
        public const string UnableToFindBlocksSelectedByDepartmentPrompt = "Unable to find any blocks that have been selected by department.";
        public const string UserHasNoAccessToProjectSchedulingPrompt = "You do not currently have access to the 'Project Schedule Builder' role on the site you have logged into.";
        /// <summary>
        /// Shown when new-item export is on but the layer name setting is blank; the export then
        /// stops.
        /// </summary>
        public const string LayerNameNotSetPrompt = "Layer Name must contain a value. Please set 'New Item Layer Name' value. To update your settings use the top menu, go to IconCAD --> Configure Export Settings. Once you've verified your settings please run this routine again.";
        public const string LoadUserSettingsError = "There was a problem loading the user settings. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string LoadUserProjectsError = "There was a problem loading the project list. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string LoadUserDepartmentsError = "There was a problem loading the list of departments. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string LoadConfigurationSettingsError = "There was a problem loading your export configuration settings. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string SetConfigurationSettingsError = "There was a problem saving your export configuration settings. If this error persists please contact the IxreZa Helpdesk.";
        public const string FixJsonFormattingError = "There was a problem preparing the block data to be exported, please try running the export routine again. If this issue persists, please contact the IxreZa Helpdesk.";
        /// <summary>
        /// Shown when the upload throws or reports that the blocks were not uploaded.
        /// </summary>
        public const string ExportDataError = "There was a problem exporting data. If this issue persists, please contact the IxreZa Helpdesk.";
        public const string NoDataAvailableForProcessingError = "There was a problem extracting data from the drawing. If this issue persists, please contact the IxreZa Helpdesk.";
        /// <summary>
        /// Combined with the unmatched count, for example "Export Complete. 3 unmatched blocks
        /// found."
        /// </summary>
        public const string ExportCompleteAlert = "Export Complete.";
        public const string ProcessingUnmatchedBlocksAlert = "We're now processing unmatched blocks.";
        /// <summary>
        /// Compared against blockLocation.ToLower(), so this value must stay all lowercase or it
        /// will never match.
        /// </summary>
        public const string UnsetBlockLocationValue = "location not yet set";
    }
}
