/*
 * Pairs a numeric project id with a project path string.
 */
namespace WelnoLin.Model
{
    public class Project
    {
        public int projectId { get; set; }
        public string projectPath { get; set; }
    }
}
