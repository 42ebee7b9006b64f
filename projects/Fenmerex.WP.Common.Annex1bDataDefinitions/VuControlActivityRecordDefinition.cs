using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// One control check, with its type, time, control card and the download period it covered.
  /// </summary>
  public class VuControlActivityRecordDefinition : IVuControlActivityRecordDefinition
  {
        private ControlTypeDefinition controlType;
        private TimeRealDefinition controlTime;
        private FullCardNumberDefinition controlCardNumber;
        private TimeRealDefinition downloadPeriodBeginTime;
        private TimeRealDefinition downloadPeriodEndTime;

        public ControlTypeDefinition ControlType
        { get { return controlType; } set { controlType = value; } }

        public TimeRealDefinition ControlTime
        { get { return controlTime; } set { controlTime = value; } }

        public FullCardNumberDefinition ControlCardNumber
        { get { return controlCardNumber; } set { controlCardNumber = value; } }

        public TimeRealDefinition DownloadPeriodBeginTime
        { get { return downloadPeriodBeginTime; } set { downloadPeriodBeginTime = value; } }

        public TimeRealDefinition DownloadPeriodEndTime
        { get { return downloadPeriodEndTime; } set { downloadPeriodEndTime = value; } }
        
        /// <summary>
        /// Fully populating constructor
        /// </summary>
        /// <param name="type">Type of control</param>
        /// <param name="time">Date and time of control</param>
        /// <param name="cardNum">Control card number</param>
        /// <param name="beginTime">The begin time of the latest VU data downloading</param>
        /// <param name="endTime">The end time of the latest VU data downloading</param>
        public VuControlActivityRecordDefinition(ControlTypeDefinition type, TimeRealDefinition time, FullCardNumberDefinition cardNum,
                                      TimeRealDefinition beginTime, TimeRealDefinition endTime)
        {
            // Each argument is stored by reference and may be null; nothing checks that the begin
            // time comes before the end time.
            controlType = type;
            controlTime = time;
            controlCardNumber = cardNum;
            downloadPeriodBeginTime = beginTime;
            downloadPeriodEndTime = endTime;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// Re-assignment via properties is possible.
        /// </remarks>
        public VuControlActivityRecordDefinition()
    {
      // Each member is built fresh, so a default record has no nulls and shares nothing with other
      // records.
      controlType = new ControlTypeDefinition();
      controlTime = new TimeRealDefinition();
      controlCardNumber = new FullCardNumberDefinition();
      downloadPeriodBeginTime = new TimeRealDefinition();
      downloadPeriodEndTime = new TimeRealDefinition();
    }
  }
}
