/*
 * Shows and sets the pulses-per-revolution value of a sensor through ISensorSettings8300Model. All
 * calls are synchronous on the UI thread, with no workers. The constructor fills the translated
 * labels. OnViewLoaded clears the wizard busy indicator and reads the current value.
 * SetSensorType2 and SetSensorType8 write 2 or 8, throw if the model reports failure, read the
 * value back for display and record an English description in XmlBuilder.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    #region Using Directives

    using DataCaptureForThirdParty;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources.Properties;
    using System;
    using System.Globalization;
    using System.Threading;
    #endregion
    public class SensorSettings8300ViewModel : PageViewModel, ISensorSettings8300ViewModel
    {
        #region Private Declarations
        /// <summary>
        /// The only data source. Every read and write of the pulse value goes through it on the
        /// calling thread.
        /// </summary>
        private readonly ISensorSettings8300Model sensorSettings8300Model;
        private string header1 = string.Empty;
        private string header2 = string.Empty;
        private string header3 = string.Empty;
        private string sensorType = string.Empty;
        private string sensorTypeActual = string.Empty;
        private string sensorType2 = string.Empty;
        private string sensorType8 = string.Empty;
        #endregion
        public SensorSettings8300ViewModel(ISensorSettings8300Model sensorSettings8300Model)
        {
            this.sensorSettings8300Model = sensorSettings8300Model;
            HomeButtonAction = EnumHomeButtonAction.Hidden;
            TranslateLabels();
        }
        #region Public Properties
        public string Header1
        {
            get { return header1; }
            set
            {
                header1 = value;
                NotifyOfPropertyChange(() => Header1);
            }
        }
        public string Header2
        {
            get { return header2; }
            set
            {
                header2 = value;
                NotifyOfPropertyChange(() => Header2);
            }
        }
        public string Header3
        {
            get { return header3; }
            set
            {
                header3 = value;
                NotifyOfPropertyChange(() => Header3);
            }
        }
        public string SensorType
        {
            get { return sensorType; }
            set
            {
                sensorType = value;
                NotifyOfPropertyChange(() => SensorType);
            }
        }
        public string SensorTypeActual
        {
            get { return sensorTypeActual; }
            set
            {
                sensorTypeActual = value;
                NotifyOfPropertyChange(() => SensorTypeActual);
            }
        }
        public string SensorType2
        {
            get { return sensorType2; }
            set
            {
                sensorType2 = value;
                NotifyOfPropertyChange(() => SensorType2);
            }
        }
        public string SensorType8
        {
            get { return sensorType8; }
            set
            {
                sensorType8 = value;
                NotifyOfPropertyChange(() => SensorType8);
            }
        }
        #endregion
        #region Protected Overridden Method
        /// <summary>
        /// Reads the value again on every load, so the display follows changes made elsewhere.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            // make sure busy indicaor set to false
            EA.Publish(new WizardContentBusyIndicatorMessage(isBusy: false, message: null));
            SetActualPulsarValue();
        }
        #endregion
        #region Private Member Functions
        /// <summary>
        /// A return of -1 is shown as an empty value. Any other number is printed with the
        /// invariant culture plus the translated unit, so 8 becomes "8 " followed by the translated
        /// PulsesPerRev. Values other than 2 and 8 are shown as they are.
        /// </summary>
        private void SetActualPulsarValue()
        {
            short sensorType = sensorSettings8300Model.GetPulsarValue();
            if (sensorType == -1)
            {
                SensorTypeActual = string.Empty;
            }
            else
            {
                SensorTypeActual = sensorType.ToString(CultureInfo.InvariantCulture) + " " + Fenmerex.WP.Resources.Utils.Translate("PulsesPerRev", null);
            }
        }
        /// <summary>
        /// The option labels use the same "number, space, unit" form as SensorTypeActual, so the
        /// current value reads like one of the choices.
        /// </summary>
        private void TranslateLabels()
        {
            Description = Fenmerex.WP.Resources.Utils.Translate("Sensor", null) + " " + Fenmerex.WP.Resources.Utils.Translate("Setting", null);
            Header1 = Fenmerex.WP.Resources.Utils.Translate("PARAMETER", null);
            Header2 = Fenmerex.WP.Resources.Utils.Translate("Setting", null);
            Header3 = Fenmerex.WP.Resources.Utils.Translate("WPParameters", null);
            SensorType = Fenmerex.WP.Resources.Utils.Translate("PULSERTYPE", null);
            SensorType2 = "2 " + Fenmerex.WP.Resources.Utils.Translate("PulsesPerRev", null);
            SensorType8 = "8 " + Fenmerex.WP.Resources.Utils.Translate("PulsesPerRev", null);
        }

        /// <summary>
        /// Only 2 and 8 are mapped; any other value returns NoResource. The text comes straight
        /// from WPResources, so the temporary en-GB culture applies to it. For example, 8 with
        /// bIsForXmlOutput true gives "8 " plus the English PulsesPerRev.
        /// </summary>
        private string ReturnTranslatedSensorTypeString(Int16 value, bool bIsForXmlOutput = false)
        {
            string sSensorType = string.Format(WPResources.NoResource);

            string tempCulture = Thread.CurrentThread.CurrentUICulture.ToString();
            if (bIsForXmlOutput)
            {
                // Set currentculture to english when resource isn't going to be sent to user
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            }

            switch (value)
            {
                case 2:
                    sSensorType = string.Format("2 {0}", WPResources.PulsesPerRev);
                    break;
                case 8:
                    sSensorType = string.Format("8 {0}", WPResources.PulsesPerRev);
                    break;
            }

            if (bIsForXmlOutput)
            {
                // Revert to using selected culture
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(tempCulture);
            }
            return sSensorType;
        }
        #endregion
        /// <summary>
        /// When UpdatePulsarValue returns false, the exception is thrown before the display or the
        /// XML record changes. On success the shown value is read back from the model rather than
        /// assumed to be 2.
        /// </summary>
        public void SetSensorType2()
        {
            if (!sensorSettings8300Model.UpdatePulsarValue(2))
            {
                throw new SyleliaException("Error setting 8300 pulsar value", EnumErrorCode.DefaultError, new SyleliaAppExtendedExceptionInfo());
            }
            SetActualPulsarValue();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: 2, bIsForXmlOutput: true));
        }
        /// <summary>
        /// Same steps as SetSensorType2 with the value 8.
        /// </summary>
        public void SetSensorType8()
        {
            if (!sensorSettings8300Model.UpdatePulsarValue(8))
            {
                throw new SyleliaException("Error setting 8300 pulsar value", EnumErrorCode.DefaultError, new SyleliaAppExtendedExceptionInfo());
            }
            SetActualPulsarValue();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: 8, bIsForXmlOutput: true));
        }
    }
}
