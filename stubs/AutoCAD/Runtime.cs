// Stand-in for AutoCAD's Autodesk.AutoCAD.Runtime: the command attribute, the plug-in entry interface and AutoCAD's exception.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Marks a method that the host runs when the user types GlobalName.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>The host calls Initialize after it loads the plug-in and Terminate when it closes.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>What the API throws when an operation on the drawing fails.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }
}
