/*
 * Declares a three-valued file status enumeration.
 */
namespace WelnoLin.Model
{
    public enum FileStatus
    {
        /// <summary>
        /// Value 0, so an unassigned FileStatus defaults to NewFile.
        /// </summary>
        NewFile,
        NeedsUpdate,
        Current
    }
}
