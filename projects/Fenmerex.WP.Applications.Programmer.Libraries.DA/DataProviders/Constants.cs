namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Declared in no part: the waits (milliseconds, as their names say) ReadModifySre8400DataProvider
    /// gives the interface box between test-tachograph messages.
    /// </summary>
    internal static class Constants
    {
        public const int Wait50Ms = 50;
        public const int Wait500Ms = 500;
        public const int Wait2000Ms = 2000;
    }
}
