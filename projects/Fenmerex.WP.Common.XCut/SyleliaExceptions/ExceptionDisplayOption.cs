namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    using System;

    /// <summary>
    /// What templates are available for accessing a SyleliaConsolidated exception
    /// </summary>
    [Flags]
    public enum ExceptionDisplayOption
    {
        /// <summary>
        /// When accessed via the native GetInformation method, the library will assume the appropriate 
        /// Exception template via a series of assumptions. It will start with the top Exception and
        /// look for the first value Exception.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// The top exception class, this will always be the lastly accessed
        /// </summary>
        Top = 2,

        /// <summary>
        /// The bottom of the exception stack, this may or may not be null
        /// </summary>
        Base = 4,

        /// <summary>
        /// The first value Exception, this will ignore all Wrapper exceptions
        /// </summary>
        BaseSylelia = 8
    }
}
