/*
 * Settable pair-sensor text, a K-Line sensor type and an ISecondSourceOfMotion reference.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ISensorSettings
    {
        string PairSensor { get; set; }
        KLineSensorTypes SensorType { get; set; }
        ISecondSourceOfMotion SecondSourceOfMotion { get; set; }
    }
}
