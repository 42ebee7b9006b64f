/*
 * Collects five descriptive text fields for a user-generated configuration through an on-screen
 * keyboard, then saves them together with the configuration parameters received over the event
 * aggregator. Each Set method records which property the keyboard should fill and publishes a
 * keyboard sub-wizard request whose Enter callback is KeyboardEnterPressed. That callback writes
 * the typed value into the recorded property by reflection and re-evaluates whether Next is
 * allowed. HandleAsync has to deliver the parameter list before the save, because the save passes
 * whatever configParameters holds at that moment. Moving forward triggers the save and writes the
 * outcome to the shared final-page model.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000SaveUserConfigViewModel : PageViewModel, ISE5000SaveUserConfigViewModel, IHandle<SE5000ConfigurationParameterMessage>
    {
        /// <summary>
        /// All five text fields start as string.Empty, which UpdateStatusMessage treats as not
        /// filled; a null value would count as filled because only equality with string.Empty is
        /// checked.
        /// </summary>
        private string manufacturer = string.Empty;
        private string model = string.Empty;
        private string yearOfManufacture = string.Empty;
        private string engine = string.Empty;
        private string gearbox = string.Empty;

        private ISE5000UserConfigsModel userConfigsModel;
        private ISE5000UserConfigsDataProvider userConfigsDataProvider;
        private ISE5000FinalPageModel finalPageModel;
        private string statusMessage;

        /// <summary>
        /// Name of the property that the next keyboard Enter will write. Each Set method sets it
        /// just before requesting the keyboard, and KeyboardEnterPressed looks it up by reflection.
        /// </summary>
        private string propertyToUpdateByVirtualKeyboard;
        /// <summary>
        /// Rebuilt from the current field values on every save; within this class only
        /// SaveUserGeneratedConfiguration uses it.
        /// </summary>
        private ISE5000UserConfig userConfig;
        /// <summary>
        /// Parameter list from the latest SE5000ConfigurationParameterMessage. It is null until
        /// such a message arrives and is passed unchanged to the data provider on save.
        /// </summary>
        private IList<ISE5000ConfigurationParameter> configParameters;

        /// <inheritdoc />
        public SE5000SaveUserConfigViewModel(ISE5000UserConfigsModel userConfigsModel, ISE5000UserConfigsDataProvider userConfigsDataProvider, ISE5000FinalPageModel finalPageModel)
        {
            this.userConfigsModel = userConfigsModel;
            this.userConfigsDataProvider = userConfigsDataProvider;
            this.finalPageModel = finalPageModel;

            // Subscribing is what routes SE5000ConfigurationParameterMessage instances to
            // HandleAsync.
            EA.Subscribe(this);

            // Next stays disabled until UpdateStatusMessage finds all five fields filled.
            CanNext = false;

            Description = WPResources.SaveUserConfiguration;
            HomeButtonAction = EnumHomeButtonAction.NeverShow;
        }

        /// <inheritdoc />
        public Task HandleAsync(SE5000ConfigurationParameterMessage message, CancellationToken cancellationToken)
        {
            // configParameters below takes the message's list for the later save, and each new
            // message overwrites the previous list.
            ObservableCollection<TachoParameter> loadedTachoParameters = new PaginatedObservableCollection<TachoParameter>() { PageSize = 500 };

            // common store
            configParameters = message.ConfigParams;

            // view representation
            foreach (var param in configParameters)
            {
                loadedTachoParameters.Add(new TachoParameter
                {
                    Name = param.Name,
                    Value = param.Value
                });
            }

            return Task.CompletedTask;
        }

        #region Public Properties

        public string Manufacturer
        {
            get
            {
                return manufacturer;
            }
            set
            {
                manufacturer = value;
                NotifyOfPropertyChange(() => Manufacturer);
            }
        }

        public string Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        public string YearOfManufacture
        {
            get
            {
                return yearOfManufacture;
            }
            set
            {
                yearOfManufacture = value;
                NotifyOfPropertyChange(() => YearOfManufacture);
            }
        }

        public string Engine
        {
            get
            {
                return engine;
            }
            set
            {
                engine = value;
                NotifyOfPropertyChange(() => Engine);
            }
        }

        public string Gearbox
        {
            get
            {
                return gearbox;
            }
            set
            {
                gearbox = value;
                NotifyOfPropertyChange(() => Gearbox);
            }
        }

        public string StatusMessage
        {
            get
            {
                return statusMessage;
            }
            set
            {
                statusMessage = value;
                NotifyOfPropertyChange(() => StatusMessage);
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Each Set method follows the same order: record the target property name first, then
        /// request the keyboard, so the Enter callback knows where the value goes. The limits are 0
        /// to 25 characters, with -1 for both numeric bounds.
        /// </summary>
        public void SetManufacturer()
        {
            Trace.WriteLine(nameof(SetManufacturer).SeparateWords() + " clicked");
            propertyToUpdateByVirtualKeyboard = nameof(Manufacturer);

            ParameterTextBoxSelected(WPResources.VEHICLEMANUFACTURER, Manufacturer, 0, 25, -1, -1, KeyboardInputType.Standard,
                default(KeyboardDataType));
        }

        public void SetModel()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Model);

            ParameterTextBoxSelected(WPResources.Model, Model, 0, 25, -1, -1, KeyboardInputType.Standard,
                default(KeyboardDataType));
        }

        public void SetManufYear()
        {
            propertyToUpdateByVirtualKeyboard = nameof(YearOfManufacture);

            ParameterTextBoxSelected(WPResources.YEAROFMANUFACTURE, YearOfManufacture, 0, 25, -1, -1, KeyboardInputType.Standard,
                default(KeyboardDataType));
        }

        public void SetEngine()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Engine);

            ParameterTextBoxSelected(WPResources.ENGINETYPE, Engine, 0, 25, -1, -1, KeyboardInputType.Standard,
                default(KeyboardDataType));
        }

        public void SetGearBox()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Gearbox);

            ParameterTextBoxSelected(WPResources.GearboxType, Gearbox, 0, 25, -1, -1, KeyboardInputType.Standard,
                default(KeyboardDataType));
        }

        /// <summary>
        /// The current text goes in as DefaultContent while ParamContent starts empty, and
        /// KeyboardEnterPressed is handed over as the Enter callback. keyboardType fills
        /// KeyboardType, while parameterType (Standard unless passed) fills ParameterType; the Set
        /// methods never pass it. Publishing hands control to the keyboard sub-wizard, and this
        /// method returns without waiting for input.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, int minParamLength, int maxParamLength,
            double minValue, double maxValue, KeyboardInputType keyboardType,
            KeyboardDataType paramDataType, KeyboardInputType parameterType = KeyboardInputType.Standard)
        {
            string defaultContentBackup = "";
            defaultContentBackup = text;

            ParameterEx newParam = new ParameterEx
            {
                MinParamLength = minParamLength,
                MaxParamLength = maxParamLength,
                ParameterType = parameterType,
                ParamIdentifier = labelText,
                ParamContent = string.Empty,
                MinParamValue = minValue,
                MaxParamValue = maxValue,
                DataType = paramDataType,
                CultureCode = System.Globalization.CultureInfo.CurrentCulture.Name,
                EnterPressed = KeyboardEnterPressed,
                ValidationCallback = null,
                KeyboardType = keyboardType,
                DefaultContent = defaultContentBackup
            };

            EA.Publish(new InvokeKeyboardSubWizardMessage(newParam));
        }

        /// <summary>
        /// Renaming a property also needs the matching nameof in its Set method. If no public
        /// property has the recorded name, the value is dropped but the status is still recomputed.
        /// A Set method must have run first so that the name is not null, because GetProperty
        /// throws on a null name.
        /// </summary>
        public void KeyboardEnterPressed(string newPropertyValue)
        {
            PropertyInfo propToUpdate = GetType().GetProperty(propertyToUpdateByVirtualKeyboard);

            if (propToUpdate != null)
                propToUpdate.SetValue(this, newPropertyValue, null);

            UpdateStatusMessage();
        }


        #endregion



        #region Move Forward


        /// <inheritdoc />
        public override bool CanWizardMoveForward()
        {
            // Saving happens before the base check, so each call of this method attempts a save.
            // Only the base result decides whether the wizard moves.
            SaveUserGeneratedConfiguration();
            return base.CanWizardMoveForward();
        }

        #endregion

        private void UpdateStatusMessage()
        {
            bool isManufacturerOk = Manufacturer != string.Empty;
            bool isModelOk = Model != string.Empty;
            bool isYearOfManufacturerOk = YearOfManufacture != string.Empty;
            bool isEngineOk = Engine != string.Empty;
            bool isGearboxOk = Gearbox != string.Empty;

            // Example: Manufacturer, Model, Year and Engine are filled but Gearbox is empty. allOK
            // is then false, so Next is disabled and the fill-all-fields message is shown.
            bool allOK = isManufacturerOk && isModelOk && isYearOfManufacturerOk && isEngineOk && isGearboxOk;
            if (allOK)
            {
                CanNext = true;
                StatusMessage = WPResources.WPPressNextToContinue;
            }
            else
            {
                CanNext = false;
                StatusMessage = WPResources.PleaseFillAllFields;
            }

            ParentRefresh();
        }

        private void SaveUserGeneratedConfiguration()
        {
            // FilePath is left empty, so the data provider receives a configuration without a
            // path.
            userConfig = new SE5000UserConfig
            {
                Engine = Engine,
                FilePath = "",
                Gearbox = Gearbox,
                Manufacturer = Manufacturer,
                Model = Model,
                Year = YearOfManufacture
            };

            string errorMsg = "";
            bool isUserConfigSaved;
            try
            {
                // A false return and an exception both count as failure; only the exception
                // supplies detail text for the message.
                isUserConfigSaved = userConfigsDataProvider.SaveUserConfig(userConfig, configParameters); 
            }
            catch (Exception e)
            {
                errorMsg = e.Message;
                isUserConfigSaved = false;
            }

            if (isUserConfigSaved)
            {
                finalPageModel.Message = WPResources.UserConfigSaveSuccess;
                finalPageModel.IsSuccess = true;
            }
            else
            {
                // Example: an exception with the message "Disk full" gives FailedToSaveUserConfig
                // followed by ". Disk full". A plain false return leaves the text ending in ". "
                // with nothing after it.
                finalPageModel.Message = WPResources.FailedToSaveUserConfig + ". " + errorMsg;
                finalPageModel.IsSuccess = false;
            }
        }
    }
}
