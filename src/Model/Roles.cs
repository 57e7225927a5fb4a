/*
 * Holds one role flag for project schedule import access.
 */
namespace WelnoLin.Model
{
    public class Roles
    {
        public bool autoCadProjectScheduleImportEnabled { get; set; }
    }
}
