/*
 * Shows the second device information page. On every activation it clears the field being edited,
 * re-reads the selected language, copies stored device information and any wireless details into
 * text properties the view binds to, and enables only Previous. Every text property follows one
 * pattern: it stores the value and raises a change notification. Cancel reads the shared
 * FieldToEdit state, so a language change made elsewhere in the wizard decides whether this page
 * lets the user cancel.
 */
using System.Linq.Expressions;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.ViewModelHelper;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Second device information page: revision, checksum, wireless details and test distance
    /// settings.
    /// </summary>
    public class DeviceInformation2ViewModel : PageViewModel, IDeviceInformation2ViewModel
    {
        #region Member variables

        /// <summary>
        /// Set in the constructor and again on each activation from
        /// languageModel.ReturnSelectedLanguage.
        /// </summary>
        private ILanguage language;
        /// <summary>
        /// Injected dependencies, assigned once in the constructor.
        /// </summary>
        private readonly IDeviceInformationModel deviceInformationModel;
        private readonly IRestartDialogModel restartDialogModel;
        private readonly ILanguageModel languageModel;
        private readonly IWirelessDetailsModel wirelessDetailsModel;

        #endregion

        #region Properties

        /// <summary>
        /// Contains no await, so its steps run synchronously in order and the returned task is
        /// already complete when the method returns.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clears the field being edited on each activation, as the first device information
            // page does.
            FieldToEdit.WorkshopSettingProperty = null;

            // Read again on activation so that a language chosen since construction is picked up.
            language = languageModel.ReturnSelectedLanguage();
            // Filled here rather than in the constructor, so each visit shows the values current
            // at that time.
            PopulateDeviceInformation();
            ConfigureWizard();
        }

        /// <summary>
        /// The backing fields start empty, so bound text shows blank until
        /// PopulateDeviceInformation runs.
        /// </summary>
        string productRevisionText = string.Empty;
        string checksumText = string.Empty;
        string wirelesschecksumText = string.Empty;
        string wirelessRevText = string.Empty;
        string wirelessPanText = string.Empty;
        string wirelessChanText = string.Empty;
        string manualRollingRoadSpeedTestText = string.Empty;
        string fixedDistance1Text = string.Empty;
        string fixedDistance2Text = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Receives its four models by injection; the constructor reads no device data, since that
        /// waits for activation.
        /// </summary>
        public DeviceInformation2ViewModel(IDeviceInformationModel deviceInformationModel, ILanguageModel languageModel
                                           , IRestartDialogModel restartDialogModel, IWirelessDetailsModel wirelessDetailsModel)
        {
            this.deviceInformationModel = deviceInformationModel;
            this.wirelessDetailsModel = wirelessDetailsModel;
            // Reads from the parameter because the languageModel field is not yet assigned at this
            // point; using the field here would throw NullReferenceException.
            language = languageModel.ReturnSelectedLanguage();
            this.restartDialogModel = restartDialogModel;
            this.languageModel = languageModel;
            // Description comes from the shared WPResources strings.
            Description = WPResources.DeviceInformation;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each text property setter stores the value and raises a change notification without
        /// comparing it first, so assigning the same text again still notifies the view.
        /// </summary>
        public string ProductRevisionText
        {
            get
            {
                return productRevisionText;

            }

            set
            {
                productRevisionText = value;
                NotifyOfPropertyChange(() => ProductRevisionText);

            }
        }

        public string ChecksumText
        {
            get
            {
                return checksumText;

            }

            set
            {
                checksumText = value;
                NotifyOfPropertyChange(() => ChecksumText);

            }
        }

        public string WirelessRevText
        {
            get
            {
                return wirelessRevText;

            }

            set
            {
                wirelessRevText = value;
                NotifyOfPropertyChange(() => WirelessRevText);

            }
        }

        public string WirelessChecksumText
        {
            get
            {
                return wirelesschecksumText;

            }

            set
            {
                wirelesschecksumText = value;
                NotifyOfPropertyChange(() => WirelessChecksumText);

            }
        }

        /// <summary>
        /// The PAN and channel ids come only from the wireless details model, never from stored
        /// device information.
        /// </summary>
        public string WirelessPanText
        {
            get
            {
                return wirelessPanText;

            }

            set
            {
                wirelessPanText = value;
                NotifyOfPropertyChange(() => WirelessPanText);

            }
        }

        public string WirelessChanText
        {
            get
            {
                return wirelessChanText;

            }

            set
            {
                wirelessChanText = value;
                NotifyOfPropertyChange(() => WirelessChanText);

            }
        }

        /// <summary>
        /// Shows the stored rolling road test speed string as it is.
        /// </summary>
        public string ManualRollingRoadSpeedTestText
        {
            get
            {
                return manualRollingRoadSpeedTestText;

            }

            set
            {
                manualRollingRoadSpeedTestText = value;
                NotifyOfPropertyChange(() => ManualRollingRoadSpeedTestText);
            }
        }
        public string FixedDistance1Text
        {
            get
            {
                return fixedDistance1Text;

            }

            set
            {
                fixedDistance1Text = value;
                NotifyOfPropertyChange(() => FixedDistance1Text);

            }
        }
        public string FixedDistance2Text
        {
            get
            {
                return fixedDistance2Text;

            }

            set
            {
                fixedDistance2Text = value;
                NotifyOfPropertyChange(() => FixedDistance2Text);

            }
        }

        private void PopulateDeviceInformation()
        {
            // Reads stored device information only, unlike the first page, which asks the model to
            // update it first.
            var deviceInformation = deviceInformationModel.StoredDeviceInformation;
            // Read from the wireless details model, which is separate from device information.
            var wirelessInformation = wirelessDetailsModel.WirelessDetails;

            // deviceInformation is used without a null check, so StoredDeviceInformation must
            // return an object here or this line throws NullReferenceException.
            ProductRevisionText = deviceInformation.ProductRevision;
            ChecksumText = deviceInformation.SwChecksum;

            // Wireless details may be null; the wireless fields then keep their earlier values,
            // which are empty until first filled.
            if (wirelessInformation != null)
            {
                WirelessRevText = wirelessInformation.WirelessRev;
                WirelessChecksumText = wirelessInformation.WirelessChecksum;
                WirelessPanText = wirelessInformation.WirelessPanID;
                WirelessChanText = wirelessInformation.WirelessChanID;
            }

            // These three values come from stored device information and are set whether or not
            // wireless details exist.
            ManualRollingRoadSpeedTestText = deviceInformation.RollingRoadTestSpeed;
            FixedDistance1Text = deviceInformation.FixedDistance1;
            FixedDistance2Text = deviceInformation.FixedDistance2;
        }

        private void ConfigureWizard()
        {
            // This is the last page of the pair, so Next stays disabled.
            CanNext = false;
            // Previous stays enabled so the user can return to the first device information page.
            CanPrevious = true;
        }

        public override bool Cancel()
        {
            // Same rule as the first page: a pending language change shows the restart dialog and
            // refuses the cancel.
            if (FieldToEdit.IsNewLanguage)
            {
                // The published message carries the injected restartDialogModel.
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));
                return false;
            }
            // With no pending language change, the cancel is allowed.
            return true;
        }
        #endregion
    }
}
