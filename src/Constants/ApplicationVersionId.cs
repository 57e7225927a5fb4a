/*
 * Maps the running AutoCAD's major and minor version to a small integer id, with one constant for
 * each of six supported releases.
 */
using Autodesk.AutoCAD.ApplicationServices;

namespace WelnoLin.Constants
{
    public class ApplicationVersionId
    {
        public const int AUTOCAD_2012 = 8;
        public const int AUTOCAD_2013 = 9;
        public const int AUTOCAD_2014 = 10;
        public const int AUTOCAD_2015 = 11;
        public const int AUTOCAD_2016 = 12;
        public const int AUTOCAD_2017 = 13;
        public static int GetApplicationVersionId()
        {
            // Major and minor are joined with a dot, so Major 20 and Minor 1 give "20.1", which
            // returns AUTOCAD_2016, the value 12.
            string fullVersion = string.Join(".", Application.Version.Major.ToString(), Application.Version.Minor.ToString());
            switch (fullVersion)
            {
                case "18.2":
                    return AUTOCAD_2012;
                case "19.0":
                    return AUTOCAD_2013;
                case "19.1":
                    return AUTOCAD_2014;
                case "20.0":
                    return AUTOCAD_2015;
                case "20.1":
                    return AUTOCAD_2016;
                case "21.0":
                    return AUTOCAD_2017;
                // Any version not listed, older or newer, yields 0.
                default:
                    return 0;
            }
        }
    }
}
