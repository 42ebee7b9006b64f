namespace Fenmerex.WP.Common.XCut.Constants 
{
    /// <summary>
    ///  This class will be used to hold the data adjustment timings for all the receive and send 
    ///  messages in KWP Parser
    /// </summary>
    public class DataAdjustments 
    {
        #region Parser

        /// <summary>
        /// Each value's hex form is written after it. Several send and receive constants share a
        /// value (RECEIVETIME3/15/20 and SENDTIME3 are all 5554), so a value alone cannot tell
        /// which message it belongs to.
        /// </summary>
        public const int SENDTIME1 = 5253; // 0x1485 DTC_DEF_CLEAR SEND_TIME
        public const int SENDTIME2 = 5366; // 0x14F6 DTC_DEF_CLEAR EOL SEND_TIME: CLEAR_EEPROM as requested
        public const int SENDTIME3 = 5554; // 0x15B2 DTC_DEF_REPORT SEND_TIME #
        public const int SENDTIME4 = 5167; // 0x142F DTC_DEF_SET SEND_TIME
        public const int SENDTIME5 = 6569; // 0x19A9 MEAS_DEF SEND_TIME
        public const int SENDTIME6 = 6949; // 0x1B25 PARAM_GET_DEF SEND_TIME
        public const int SENDTIME7 = 5565; // 0x15BD PARAM_SET_DEF SEND_TIME : only in DTC group
        public const int SENDTIME8 = 7068; // 0x1B9C PARAM_SET_DEF SEND_TIME: EEPROM_WRITE as requested
        public const int SENDTIME9 = 4850; // 0x12F2 PARAM_SET_DEF SEND_TIME #
        public const int SENDTIME10 = 6550; // 0x1996 PARAMETER CLASS - EOL_VEH_MODEL_SET_DEF SEND_TIME
        public const int SENDTIME11 = 6666; // 0x1A0A DIAG_CLASS - RESET SDS_STATUS 
        public const int SENDTIME12 = 4951; // 0x1357 Code for EOL_SW_STATUS_SET_DEF and EOL_SRV_TASK_SET_DEF SEND_TIME
        public const int SENDTIME13 = 6869; // 0x1AD5 Code for ECO_READ_CMD_DEF and ECO_READ_CURVE_DEF SEND_TIME
        public const int SENDTIME14 = 5165; // 0x142D Code for EOL_CLEAR_DTC_DEF SEND_TIME
        public const int SENDTIME15 = 7065; // 0x1B99 Code for EOL_WRITE_PARAM_DEF and EOL_WRITE_PAR_FRAGM_DEF WRITE_CONT_TIME
        public const int SENDTIME16 = 6769; // 0x1A71 Code for  EOL_WRITE_PARAM_DEF and EOL_WRITE_PAR_FRAGM_DEF PROLONGATION_TIME

        /// <summary>
        /// Receive timings are numbered apart from send timings. RECEIVETIMEn and SENDTIMEn with
        /// the same n do not always refer to the same message definition.
        /// </summary>
        public const int RECEIVETIME1 = 7069; // 0x1B9D DTC_DEF_CLEAR

        public const int RECEIVETIME2 = 5356; // 0x14EC DTC_DEF_CLEAR EOL RECEIVE_TIME: CLEAR_EEPROM as requested

        public const int RECEIVETIME3 = 6554; // 0x199A DTC_DEF_REPORT RECEIVE_TIME

        public const int RECEIVETIME4 = 6855; // 0x1AC7 DTC_DEF_SET RECEIVE_TIME

        public const int RECEIVETIME5 = 5351; // 0x14E7 MEAS_DEF RECEIVE_TIME

        public const int RECEIVETIME6 = 5470; // 0x155E PARAM_GET_DEF RECEIVE_TIME

        public const int RECEIVETIME7 = 5065; // 0x13C9 PARAM_SET_DEF - DTC

        public const int RECEIVETIME8 = 6769; // 0x1A71 PARAM_SET - EEPROM_WRITE

        public const int RECEIVETIME9 = 6667; // 0x1A0B PARAM_SET_DEF RECEIVE_TIME

        public const int RECEIVETIME10 = 5150; // 0x141E EOL_VEH_MODEL_SET_DEF RECEIVE_TIME

        public const int RECEIVETIME11 = 6968; // 0x1B38 DIAG_CLASS_DEFINITION RESET_SDS_STATUS_SID

        public const int RECEIVETIME12 = 5655; // 0x1617 EOL_SW_STATUS_SET_DEF & EOL_SRV_TASK_SET_DEF

        public const int RECEIVETIME13 = 5056; // 0x13C0 ECO_READ_CMD_DEF ECO_READ_CURVE_DEF RECEIVE_TIME

        /// <summary>
        /// RECEIVETIME14 and RECEIVETIME9 hold the same value, 6667. Changing one does not change
        /// the other.
        /// </summary>
        public const int RECEIVETIME14 = 6667; // 0x1A0B EOL_CLEAR_DTC_DEF MSG_RES_TIMING 

        public const int RECEIVETIME15 = 5554; // 0x15B2 EOL_WRITE_PARAM_DEF EOL_WRITE_PAR_FRAGM_DEF WRITE_CONT_TIM

        public const int RECEIVETIME16 = 7069; // 0x1B9D EOL_WRITE_PARAM_DEF EOL_WRITE_PAR_FRAGM_DEF PROLONGATION_TIME

        public const int RECEIVETIME17 = 6970; // 0x1B3A PARAM_SET_DEF RECEIVE_TIME #

        public const int RECEIVETIME18 = 5050; // 0x13BA EOL_WRITE_PARAM DEF EOL_WRITE_PAR_FRAGM_DEF, SPEC_FORMAT_ERROR

        public const int RECEIVETIME19 = 5069; // 0x13CD WRONG_MESSAGE_LENGTH

        public const int RECEIVETIME20 = 5554; // 0x15B2 EOL_WRITE_PARAM_DEF, EOL_WRITE_PAR_FRAGM_DEF Is not used

        public const int RECEIVETIME21 = 5257; // 0x1489 KWP_Start_Diagnostics_Session

        public const int RECEIVETIME22 = 5066; // 0x13CA EOL_CLEAR_DTC_DEF EOL_WRITE_PARAM_DEF WRONG_MESSAGE_LENGTH

        public const int RECEIVETIME23 = 6565; // 0x19A5 EOL_CLEAR_DTC_DEF TIMEOUT_NOP 
        #endregion

    }
}
