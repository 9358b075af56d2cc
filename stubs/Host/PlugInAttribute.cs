// Stand-in for the host program's plug-in attribute; the host that reads it is not rebuilt here.
namespace Nokia.RD.PlugIn.Attributes
{
    using System;

    /// <summary>
    /// Marks a class as a plug-in of the host program.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PlugInAttribute : Attribute
    {
    }
}
