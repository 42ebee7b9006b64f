using Caliburn.Micro;
using OptimoLogger.Interfaces;

using System.Windows;

namespace OptimoLogger.Process
{
    /// <summary>
    /// Abstract class that holds basic information about a process plugin.
    /// Each plugin needs to implement the DoProcess functionality.
    /// </summary>
	public abstract class PluginBase
	{
		
		/// <summary>
		/// A plugin passes only when Result equals PASS_RESULT; the view model compares against the
		/// literal strings "DONE" and "FAIL", so changing these values breaks the colouring and
		/// failure checks.
		/// </summary>
		protected const string FAIL_RESULT = "FAIL";
		protected const string PASS_RESULT = "DONE";
        /// <summary>
        /// Plugins run in ascending OrderNumber; two plugins with the same number run in an order
        /// the sort does not define.
        /// </summary>
        public int OrderNumber { get; protected set; }
        public string Title { get; protected set; }
		public string Result { get; set; }
        public abstract bool DoProcess(ILog log);
		
	}
}
