using Caliburn.Micro;
using OptimoLogger.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace OptimoLogger
{
    /// <summary>
    /// MetadataAttribute exposes Title and Result as export metadata; each metadata property needs
    /// a public getter.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class ProcessAttribute : ExportAttribute
    {
        // Need param constructor for meta, simply created one to override and
        // should have used a base, but hep.

        public ProcessAttribute(string title, string result)
        {
            // Both values are required by the constructor; there is no parameterless form.
            this.Title = title;
            this.Result = result;
        }

        // Result of the process.
        public string Result { get; set; }

        // Title of the process.
        public string Title { get; set; }
    }
}
