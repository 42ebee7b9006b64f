/*
 * Runs the wizard page that collects the taximeter serial number and the VRN on one two-field
 * keyboard. The constructor describes both fields and their length bounds, then subscribes to the
 * keyboard's Enter and Escape events. Enter copies both field texts into the model, enables Next
 * and asks the wizard to advance. Escape publishes CloseWizardMessage.
 */
#region << Using >>

using System;
using System.Windows;

using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;


using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

using Fenmerex.WP.Resources.Properties;

#endregion

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages
{
    public sealed class TaximeterEnterVinVrnViewModel : PageViewModel, ITaximeterEnterVinVrnViewModel
    {
        private MultiParameterKeyboardViewModel multiParameterKeyboard;

        #region << Member variables >>

        private ITaximeterModel _model;
        #endregion

        #region << Properties >>
            
        public MultiParameterKeyboardViewModel MultiParameterKeyboard
        {
            get { return multiParameterKeyboard; }
            set
            {
                multiParameterKeyboard = value;
                NotifyOfPropertyChange(() => MultiParameterKeyboard);
            }
        }
        #endregion

        public TaximeterEnterVinVrnViewModel(ITaximeterModel model)
        {
            _model = model;

            // ParameterMixMaxLengths pairs with ParameterArray by index. The serial number field
            // takes 1 to 10 characters and the VRN field takes 1 to 13.
            ParameterMultiEx multiParameter = new ParameterMultiEx()
            {
                ParameterType = KeyboardInputType.VinVrn,
                DataType = KeyboardDataType.Normal,
                ParameterArray = new string[] { WPResources.WPTaximeterSerialNumber, WPResources.WPVRNShort },
                ParameterMixMaxLengths = new Tuple<byte, byte>[] { new Tuple<byte, byte>(1, 10), new Tuple<byte, byte>(1, 13) }
            };

            // The backing field is set directly, so no change notification is raised; this runs
            // inside the constructor.
            multiParameterKeyboard = new MultiParameterKeyboardViewModel(multiParameter);
            multiParameterKeyboard.EnterPressed += new EventHandler(multiParameterKeyboard_EnterPressed);
            multiParameterKeyboard.EscapePressed += new EventHandler(multiParameterKeyboard_EscapePressed);

            HomeButtonAction = EnumHomeButtonAction.WizardHomeButton;
            Description = WPResources.Taximeter;
            this.CanPrevious = false;
            this.CanNext = false;
            this.CanFinish = true;
            this.CanHelp = false;
        }

        /// <summary>
        /// Parameter1Text and Parameter2Text follow the order of ParameterArray, so the first is
        /// the serial number and the second is the VRN. Both are copied into the model with no
        /// further checks in this handler.
        /// </summary>
        void multiParameterKeyboard_EnterPressed(object sender, EventArgs e)
        {
            _model.TaximeterSerialNumber = multiParameterKeyboard.Parameter1Text;
            _model.Vrn = multiParameterKeyboard.Parameter2Text;
            // Next is enabled before AutoAdvanceWizardMessage is published, because the page
            // starts with Next disabled.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        void multiParameterKeyboard_EscapePressed(object sender, EventArgs e)
        {
            EA.Publish(new CloseWizardMessage());
        }
    }
}
