// Declared in no part: the message CalibrationModel publishes to chain to the chosen wizard (form of SensorTest's
// SensorAndCableTestChainNextWizardMessage).
using System;
using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Models.Messages
{
    public sealed class CalibrationChainNextWizardMessage : ICalibrationChainNextWizardMessage, IChainNextWizardMessage
    {
        public CalibrationChainNextWizardMessage(Type nextWizardType, Boolean autoAdvance)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }

        public Boolean AutoAdvance { get; private set; }
    }
}
