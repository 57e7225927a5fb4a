/*
 * Holds four fixed uppercase status strings for a data fetch: working, no data, complete, and
 * block not found.
 */
namespace WelnoLin.Constants
{
    public class IconFetchDataStatusConstants
    {
        public const string IconFetchDataStatus_Working = "WORKING";
        public const string IconFetchDataStatus_NoData = "NO DATA";
        public const string IconFetchDataStatus_Complete = "COMPLETE";
        public const string IconFetchDataStatus_BlockNotFound = "BLOCK NOT FOUND";
    }
}
