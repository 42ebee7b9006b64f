/*
 * Defines the two layout orientations and a base class that stores one; the page subclasses read
 * Orientation on every property access to pick their layout values.
 */
using System.Windows;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public enum OptimoOrientation
    {
        Portrait,
        Landscape
    }
    
    public class OrientationPositioning
    {
        private OptimoOrientation _orientation;

        public OrientationPositioning(OptimoOrientation orientation)
        {
            Orientation = orientation;
        }

        public OptimoOrientation Orientation { get { return _orientation; } set { _orientation = value; } }
    }
}
