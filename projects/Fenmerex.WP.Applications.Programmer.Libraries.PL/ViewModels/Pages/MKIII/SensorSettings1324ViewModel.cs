/*
 * Shows a sensor settings page and opens the way to pairing. The constructor throws for a wrong
 * tacho, opens comms, reads the sensor settings once, fills the translated labels and sensor type,
 * and disables Next. Each activation reopens comms and clears the busy indicator. PairSensor
 * closes comms and publishes a request, carrying the pair model, for the pairing wizard. Cancel
 * closes comms and disposes the model.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using DA.Interfaces.DataModels;
    using Interfaces;
    using Messages;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using Fenmerex.WP.Resources;

    public class SensorSettings1324ViewModel : PageViewModel, ISensorSettings1324ViewModel
    {
        #region Private Fields 

        /// <summary>
        /// Taken from the settings model and handed on by PairSensor, which also sets its sensor
        /// type.
        /// </summary>
        private readonly ISensorSettings1324Model sensorSettingsModel;
        private readonly ISensorPair1324Model sensorPair1324Model;
        private readonly ISensorSettings sensorSettings;

        /// <summary>
        /// Header and label texts come from TranslatePageLabels; SenderTypeActual is filled by
        /// PopulateGrid from the device settings.
        /// </summary>
        private string header1 = string.Empty;
        private string header2 = string.Empty;
        private string header3 = string.Empty;
        private string pairSender = string.Empty;
        private string pairSenderActual = string.Empty;
        private string pairSenderCommand = string.Empty;
        private string senderType = string.Empty;
        private string senderTypeActual = string.Empty;
        private string senderTypeEncrypted = string.Empty;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// These properties raise change notification on every set, null included.
        /// </summary>
        public string Header1
        {
            get
            {
                return header1;
            }
            set
            {
                header1 = value;
                NotifyOfPropertyChange(() => Header1);
            }
        }

        public string Header2
        {
            get
            {
                return header2;
            }
            set
            {
                header2 = value;
                NotifyOfPropertyChange(() => Header2);
            }
        }

        public string Header3
        {
            get
            {
                return header3;
            }
            set
            {
                header3 = value;
                NotifyOfPropertyChange(() => Header3);
            }
        }

        public string PairSender
        {
            get
            {
                return pairSender;
            }
            set
            {
                pairSender = value;

                NotifyOfPropertyChange(() => PairSender);
            }
        }

        public string PairSenderActual
        {
            get
            {
                return pairSenderActual;
            }
            set
            {
                pairSenderActual = value;

                NotifyOfPropertyChange(() => PairSenderActual);
            }
        }

        public string PairSenderCommand
        {
            get
            {
                return pairSenderCommand;
            }
            set
            {
                pairSenderCommand = value;
                NotifyOfPropertyChange(() => PairSenderCommand);
            }
        }

        public string SenderType
        {
            get
            {
                return senderType;
            }
            set
            {
                senderType = value;

                NotifyOfPropertyChange(() => SenderType);
            }
        }

        public string SenderTypeActual
        {
            get
            {
                return senderTypeActual;
            }
            set
            {
                senderTypeActual = value;

                NotifyOfPropertyChange(() => SenderTypeActual);
            }
        }

        public string SenderTypeEncrypted
        {
            get { return senderTypeEncrypted; }
            set
            {
                senderTypeEncrypted = value;

                NotifyOfPropertyChange(() => SenderTypeEncrypted);
            }
        }

        #endregion Public Properties

        #region Public Construction

        /// <summary>
        /// Order matters here. The tacho check comes first, so a wrong tacho throws
        /// SyleliaException with WrongTachoConnected before comms open. Settings must be read
        /// before PopulateGrid, which depends on them.
        /// </summary>
        public SensorSettings1324ViewModel(ISensorSettings1324Model model)
        {
            sensorSettingsModel = model;
            sensorPair1324Model = model.SensorPairModel;
            HomeButtonAction = EnumHomeButtonAction.Cancel;


            if (!sensorSettingsModel.ValidateTachoType())
            {
                throw new Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaException("Incorrect Tacho Connected", EnumErrorCode.WrongTachoConnected, new SyleliaAppExtendedExceptionInfo());
            }
            Trace.WriteLine("VM : Start of worker thread Open Comms  ");
            sensorSettingsModel.StartComms();
           

            Trace.WriteLine("VM : Start of worker thread Return settings ");
            // Read only once; PopulateGrid and PairSensor both use this copy, so later changes on
            // the device are not reflected.
            sensorSettings = model.ReturnSensorSettings();

            TranslatePageLabels();

            PopulateGrid();

            AllowWizardNext(false);
        }

        #endregion Public Construction

        #region Overrides

        /// <summary>
        /// Comms are opened here as well as in the constructor, so a page reactivated after
        /// PairSensor closed them reopens them.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            //Starting the comms 
            sensorSettingsModel.StartComms();

            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            return base.OnActivateAsync(cancellationToken);
        }

        private void TranslatePageLabels()
        {
            Description = Utils.Translate("Sensor") + " " + Utils.Translate("Setting");
            

            Header1 = Utils.Translate("PARAMETER");
            Header2 = Utils.Translate("Setting");
            Header3 = Utils.Translate("WPParameters");

            PairSender = Utils.Translate("PairSender");
            PairSenderCommand = Utils.Translate("Pair");
            SenderType = Utils.Translate("SenderType");
            SenderTypeEncrypted = Utils.Translate("Encrypted");
        }

        /// <summary>
        /// Sets CanNext and then refreshes the parent wizard so its Next button follows; the
        /// constructor passes false.
        /// </summary>
        private void AllowWizardNext(bool allowNext)
        {
            CanNext = allowNext;
            ParentRefresh();
        }

        /// <summary>
        /// Maps the settings' sensor type to a resource key through KLineSensorTypesResource, then
        /// translates that key for display.
        /// </summary>
        private void PopulateGrid()
        {
                SenderTypeActual = Utils.Translate(KLineSensorTypesResource.ReturnKLineSensorTypesResource(sensorSettings.SensorType));
        }

        #endregion Overrides

        #region Private Functions

        /// <summary>
        /// Comms are closed before the request is published. The pair model's SensorType is set
        /// from the settings read in the constructor, after the message has gone out.
        /// </summary>
        public void PairSensor()
        {
            //Closing comms before pairing
            Trace.WriteLine("VM : Start of pair sensor closing comms  ");
            sensorSettingsModel.CloseComms();

            Trace.WriteLine("VM : About to send message comms should be closed  ");
            EA.Publish(new SensorPair1324WizardRequestMessage(sensorPair1324Model));

            sensorPair1324Model.SensorType = sensorSettings.SensorType;
        }

        /// <summary>
        /// Only closes comms; the model is not disposed here, unlike in Cancel.
        /// </summary>
        public void Dispose()
        {
            sensorSettingsModel.CloseComms();
        }

        /// <summary>
        /// Closes comms before disposing the settings model, and returns true.
        /// </summary>
        public override bool Cancel()
        {
            //Closing comms 
            sensorSettingsModel.CloseComms();
            sensorSettingsModel.Dispose();
            return true;
        }

        #endregion Private Functions
    }
}
