namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Defines the <see cref="ISensorSettings8300DataProvider" />
    /// </summary>
    public interface ISensorSettings8300DataProvider
    {
        /// <summary>
        /// The GetPulsarValue
        /// </summary>
        /// <returns>The <see cref="short"/></returns>
        short GetPulsarValue();

        /// <summary>
        /// The UpdatePulsarValue
        /// </summary>
        /// <param name="pulsarValue">The pulsarValue<see cref="short"/></param>
        /// <returns>The <see cref="bool"/></returns>
        bool UpdatePulsarValue(short pulsarValue);

    }
}
