/*
 * Holds the second-source-of-motion settings as eight auto-properties with public getters and
 * setters and no validation. Any value set is returned unchanged, and each property keeps its
 * type's default until a caller assigns it.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using Common.XCut.Enum;
    using Interfaces.DataModels;
    
    /// <summary>
    /// DATA MODEL: SecondSourceOfMotion
    /// </summary>
    public class SecondSourceOfMotion : ISecondSourceOfMotion
    {
        #region Implementation of ISecondSourceOfMotion

        public EnumSecondSourceOfMotionSupported SecondSourceOfMotionEnabled { get; set; }
        public EnumSecondSourceOfMotionIMSOptions SecondSourceIMS { get; set; }
        public bool IMSEnable { get; set; }
        public ushort IMSAdaptionFactor { get; set; }
        public int C3SpeedFactor { get; set; }
        public EnumSecondSourceOfMotionCANMessage CANBusMessage { get; set; }
        public int SpeedDifference { get; set; }
        public int AllowedOffset { get; set; }
 
        #endregion

    }
}
