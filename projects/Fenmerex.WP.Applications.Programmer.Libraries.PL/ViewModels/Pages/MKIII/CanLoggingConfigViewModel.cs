using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// View model for CAN Logging Configuration page.
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
    public class CanLoggingConfigViewModel :
        PageViewModel, ICanDsrcDataTestViewModel
    {
        /// <summary>
        /// Owns the recorded CAN log; SaveLogButton passes the vehicle details to it for writing.
        /// </summary>
        private readonly CanLoggingModel canLoggingModel;

        private string manufacturer = String.Empty;
        private string model = String.Empty;
        private string yearOfManufacture = String.Empty;
        private string testDetails = String.Empty;
        private string engine = String.Empty;
        private string gearbox = String.Empty;
        /// <summary>
        /// Bit mask of the mandatory fields: 0x01 manufacturer, 0x02 model, 0x04 year, 0x08 test
        /// details. Engine and gearbox are optional and set no bit.
        /// </summary>
        private byte fieldFilled = 0;
        private bool canSave = false;
        private string fileSaved = String.Empty;
        /// <summary>
        /// Name of the property that the next keyboard Enter writes to; KeyboardEnterPressed
        /// resolves it by reflection.
        /// </summary>
        private string propertyToUpdateByVirtualKeyboard;
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">CAN Logging model.</param>
        public CanLoggingConfigViewModel(CanLoggingModel model)
        {
            if (model == null)
            {
                // The page cannot save without a model, so a missing one fails at construction.
                throw new ArgumentNullException(nameof(model), "CanLoggingConfigViewModel::Constructor");
            }

            this.canLoggingModel = model;

            Description = WPResources.SavingCANLog;
            CanNext = false;
            // Saving starts disabled until all four mandatory fields are filled.
            CanSave = false;
        }

        /// <summary>
        /// Gets or sets the vehicle manufacturer.
        /// </summary>
        public string Manufacturer
        {
            get => manufacturer;
            set
            {
                manufacturer = value;

                // Setting a non-empty value sets bit 0x01; an empty value clears it with mask
                // 0xFE. A null value counts as non-empty here.
                FieldFilled = manufacturer != String.Empty
                    ? (byte) (FieldFilled | 0x01)
                    : (byte) (FieldFilled & 0xFE);

                NotifyOfPropertyChange(() => Manufacturer);
            }
        }

        /// <summary>
        /// Gets or sets the vehicle model.
        /// </summary>
        public string Model
        {
            get => model;
            set
            {
                model = value;

                // Same rule as Manufacturer using bit 0x02 and mask 0xFD.
                FieldFilled = model != String.Empty
                    ? (byte) (FieldFilled | 0x02)
                    : (byte) (FieldFilled & 0xFD);

                NotifyOfPropertyChange(() => Model);
            }
        }

        /// <summary>
        /// Gets or sets the year the vehicle was manufactured.
        /// </summary>
        public string YearOfManufacture
        {
            get => yearOfManufacture;
            set
            {
                yearOfManufacture = value;

                // Same rule using bit 0x04 and mask 0xFB; the year is kept as free text and is not
                // parsed.
                FieldFilled = yearOfManufacture != String.Empty
                    ? (byte) (FieldFilled | 0x04)
                    : (byte) (FieldFilled & 0xFB);

                NotifyOfPropertyChange(() => YearOfManufacture);
            }
        }

        /// <summary>
        /// Gets or sets the test details.
        /// </summary>
        public string TestDetails
        {
            get => testDetails;
            set
            {
                testDetails = value;

                // Same rule using bit 0x08 and mask 0xF7.
                FieldFilled = testDetails != String.Empty
                    ? (byte) (FieldFilled | 0x08)
                    : (byte) (FieldFilled & 0xF7);

                NotifyOfPropertyChange(() => TestDetails);
            }
        }

        /// <summary>
        /// Gets or sets the vehicle engine.
        /// </summary>
        public string Engine
        {
            get => engine;
            set
            {
                engine = value;

                NotifyOfPropertyChange(() => Engine);
            }
        }

        /// <summary>
        /// Gets or sets the vehicle gearbox.
        /// </summary>
        public string Gearbox
        {
            get => gearbox;
            set
            {
                gearbox = value;

                NotifyOfPropertyChange(() => Gearbox);
            }
        }

        private byte FieldFilled
        {
            get => fieldFilled;
            set
            {
                fieldFilled = value;

                // Only the four low bits are ever set, so the value reaches 0x0F only when all
                // four mandatory fields are filled. For example, 0x07 with test details empty
                // keeps saving disabled.
                if (value >= 0x0F)
                {
                    CanSave = true;
                }
                else
                {
                    CanSave = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can save the CAN log.
        /// </summary>
        public bool CanSave
        {
            get => canSave;
            set
            {
                // Once a file has been saved, saving stays disabled whatever value is assigned, so
                // the same log cannot be saved twice from this page.
                if (fileSaved == String.Empty)
                {
                    canSave = value;
                }
                else
                {
                    canSave = false;
                }

                NotifyOfPropertyChange(() => CanSave);
            }
        }

        /// <summary>
        /// Gets or sets the file name of the saved CAN log.
        /// </summary>
        public string FileSaved
        {
            get => fileSaved;
            set
            {
                fileSaved = value;

                NotifyOfPropertyChange(() => FileSaved);
            }
        }

        /// <summary>
        /// Call Keyboard Input page for the vehicle manufacturer field.
        /// </summary>
        public void SetManufacturer()
        {
            Trace.WriteLine(nameof(SetManufacturer).SeparateWords() + " clicked");
            propertyToUpdateByVirtualKeyboard = nameof(Manufacturer);
            // Each field opens the keyboard with a length of 0 to 25 characters, and -1 for both
            // value limits because the field is a plain string.
            ParameterTextBoxSelected(WPResources.VEHICLEMANUFACTURER,
                Manufacturer, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Call Keyboard Input page for the vehicle model field.
        /// </summary>
        public void SetModel()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Model);
            ParameterTextBoxSelected(WPResources.Model,
                Model, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Call Keyboard Input Page for the year of manufacture field.
        /// </summary>
        public void SetManufYear()
        {
            propertyToUpdateByVirtualKeyboard = nameof(YearOfManufacture);
            ParameterTextBoxSelected(WPResources.YEAROFMANUFACTURE,
                YearOfManufacture, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Call Keyboard Input Page for the test details field.
        /// </summary>
        public void SetTestDetails()
        {
            propertyToUpdateByVirtualKeyboard = nameof(TestDetails);
            ParameterTextBoxSelected(WPResources.TestDetails,
                TestDetails, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Call Keyboard Input Page for the vehicle engine field.
        /// </summary>
        public void SetEngine()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Engine);
            ParameterTextBoxSelected(WPResources.ENGINETYPE,
                Engine, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Call Keyboard Input Page for the vehicle gearbox field.
        /// </summary>
        public void SetGearBox()
        {
            propertyToUpdateByVirtualKeyboard = nameof(Gearbox);
            ParameterTextBoxSelected(WPResources.GearboxType,
                Gearbox, 0, 25, -1, -1, KeyboardInputType.GENERIC, KeyboardDataType.STRING,
                KeyboardInputType.NOVALUE);
        }

        /// <summary>
        /// Code for when a parameter box is selected.
        /// </summary>
        /// <param name="labelText">Keyboard identifier label.</param>
        /// <param name="text">Parameter text.</param>
        /// <param name="minParamLength">Minimum parameter length.</param>
        /// <param name="maxParamLength">Maximum parameter length.</param>
        /// <param name="minValue">Minimum parameter value.</param>
        /// <param name="maxValue">Maximum parameter value.</param>
        /// <param name="keyboardType">Keyboard input type.</param>
        /// <param name="paramDataType">Parameter data type.</param>
        /// <param name="parameterType">Parameter type.</param>
        public void ParameterTextBoxSelected(string labelText, string text, int minParamLength, int maxParamLength,
            double minValue, double maxValue, KeyboardInputType keyboardType,
            KeyboardDataType paramDataType, KeyboardInputType parameterType = KeyboardInputType.NOVALUE)
        {
            // The current field value is shown as the keyboard's starting text, while ParamContent
            // starts empty.
            string defaultContent = "";
            defaultContent = text;

            var requestParameter = new ParameterEx
            {
                MinParamLength = minParamLength,
                MaxParamLength = maxParamLength,
                // This type of the parameter	  
                ParameterType = parameterType,
                ParamIdentifier = labelText, // Param Identifier
                ParamContent = String.Empty, // Param text set by user
                MinParamValue = minValue, // minimum value that parameter can have
                MaxParamValue = maxValue, // maximum value that parameter can have
                DataType = paramDataType, // Data type of the parameter	        
                CultureCode =
                    CultureInfo.CurrentCulture.Name, // Culture code to make sure that correct keyboard shows up
                EnterPressed = KeyboardEnterPressed, // Action to be performed when parameter value is entered
                ValidationCallback = null, // Action to be performed for custom validation defined for a parameter		
                KeyboardType = keyboardType,
                DefaultContent = defaultContent
            };

            // The keyboard is shown by a sub-wizard that listens for this message; it reports the
            // result back through KeyboardEnterPressed.
            CaliburnMicroExtensions.EA.Publish(new Messages.InvokeKeyboardSubWizardMessage(requestParameter));
        }

        /// <summary>
        /// Sets the corresponding property with the updated keyboard text.
        /// </summary>
        /// <param name="newPropertyValue">Updated keyboard text.</param>
        public void KeyboardEnterPressed(string newPropertyValue)
        {
            // Looks up the property named by the last Set* call; the setter then updates the
            // mandatory-field mask and CanSave.
            PropertyInfo propertyInfo = GetType().GetProperty(propertyToUpdateByVirtualKeyboard);

            // If no field has been selected, or the name does not match a public property, the
            // input is dropped.
            if (propertyInfo == null) return;

            propertyInfo.SetValue(this, newPropertyValue, null);
        }

        /// <summary>
        /// Save the CAN logs.
        /// </summary>
        public void SaveLogButton()
        {
            // The array order (manufacturer, model, year, test details, engine, gearbox) is the
            // order the model receives the details. Backing fields are read directly, so the
            // values are the ones last set.
            FileSaved = WPResources.SavedCANLog + ": " + canLoggingModel.SaveLogFile(new[]
                                {manufacturer, model, yearOfManufacture, testDetails, engine, gearbox});
            // FileSaved is already non-empty at this point, so CanSave stays false from now on.
            CanSave = false;
        }
    }
}
