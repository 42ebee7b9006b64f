/*
 * Rolling road sub menu that shows the chosen tyre size and vehicle weight through resource
 * lookups. Rolling road and verification stay disabled until a tyre size is chosen. The tyre size,
 * vehicle weight and speed verification buttons publish messages that carry the shared model,
 * while the rolling road button enables Next and auto-advances. Eject checks whether the rollers
 * are turning, then either sends the eject or swaps the eject panel for an error message. On
 * deactivation the model is disposed unless the page is being left forward or a sub-wizard is
 * running.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexSubMenuViewModel :
        PageViewModel,
       Interfaces.IRollingRoadIxladexSubMenuViewModel
    {

        IRollingRoadIxladexModel model;

        /// <summary>
        /// Maps the model's tyre size and vehicle weight enum values to display strings.
        /// </summary>
        IxladexRollingRoadResourceHelper stringFinder;

        System.Windows.Visibility showErrorText;
        System.Windows.Visibility showEjectPanel;

        string errorText;
        bool canRollingRoadAction;
        bool canVerificationAction;

        System.Windows.Media.SolidColorBrush tyreSizeTextBrush;

        public RollingRoadIxladexSubMenuViewModel(IRollingRoadIxladexModel model)
        {
            // A null model is reported as a SyleliaException that wraps an ArgumentNullException,
            // rather than as the bare argument exception the sibling pages throw.
            if (model == null) throw new SyleliaException("IRollingRoadIxladexModel is null", new ArgumentNullException(), Common.XCut.Enum.EnumErrorCode.CommIPCResult_CommServiceNotAccessibleByRefFile, new SyleliaAppExtendedExceptionInfo());

            this.model = model;

            stringFinder = new IxladexRollingRoadResourceHelper();
            Description = Resources.Utils.Translate("WPIxladexRRSubMenu");

            // The error text is set once here; afterwards only its visibility changes.
            ErrorText = Resources.Utils.Translate("WPIxladexPleaseStopBeforeEject");

            // The page starts with the eject panel shown and the error hidden; ToggleErrorPanel
            // swaps the two.
            ShowErrorText = System.Windows.Visibility.Collapsed;
            ShowEjectPanel = System.Windows.Visibility.Visible;

        }

        public string TyreSize
        {
            get
            {
                return stringFinder.TyreSizeResources[model.TyreSize];
            }
        }

        public string VehicleWeight
        {
            get
            {
                return stringFinder.VehicleWeightResources[model.VehicleWeight];
            }
        }

        public System.Windows.Visibility ShowErrorText { get { return showErrorText; } set { showErrorText = value; NotifyOfPropertyChange(() => ShowErrorText); } }
        public System.Windows.Visibility ShowEjectPanel { get { return showEjectPanel; } set { showEjectPanel = value; NotifyOfPropertyChange(() => ShowEjectPanel); } }
        public string ErrorText { get { return errorText; } set { errorText = value; NotifyOfPropertyChange(() => ErrorText); } }
        public bool CanRollingRoadAction { get { return canRollingRoadAction; } set { canRollingRoadAction = value; NotifyOfPropertyChange(() => CanRollingRoadAction); } }
        public bool CanVerificationAction { get { return canVerificationAction; } set { canVerificationAction = value; NotifyOfPropertyChange(() => CanVerificationAction); } }
        public System.Windows.Media.SolidColorBrush TyreSizeTextBrush { get { return tyreSizeTextBrush; } set { tyreSizeTextBrush = value; NotifyOfPropertyChange(() => TyreSizeTextBrush); } }


        public override void Populate()
        {
            // With no tyre size chosen, both actions are disabled and the tyre size text turns
            // red; any other value enables both actions.
            if(model.TyreSize == EnumIxladexSelectedTyreSize.NotSelected)
            {
                CanRollingRoadAction = false;
                CanVerificationAction = false;
                TyreSizeTextBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            else
            {
                CanRollingRoadAction = true;
                CanVerificationAction = true;
                // Selected state uses the same brush value the results page starts with.
                TyreSizeTextBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FF0D87C9");
            }

            base.Populate();
        }

        protected async override System.Threading.Tasks.Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Next starts off, so only RollingRoadButton can enable it during this visit.
            CanNext = false;
            await base.OnActivateAsync(cancellationToken);
        }

        protected async override System.Threading.Tasks.Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The model is disposed only when the page is left without RollingRoadButton having
            // set CanNext and no sub-wizard is running, since sub-wizards opened from this page
            // keep using the same model.
            if (!CanNext && !model.InSubWizard)
            {
                //Goddam hack for the sub wizard cancel problem.
                model.Dispose();
            }
            await base.OnDeactivateAsync(close, cancellationToken);
        }



        public void TyreSizeButton()
        {
            // The same model instance is passed, so a choice made in the sub-wizard changes what
            // TyreSize here reads.
            EA.Publish(new TyreSizeIxladexWizardMessage(model));
        }

        public void VehicleWeightButton()
        {
            EA.Publish(new VehicleWeightIxladexWizardMessage(model));
        }

        public void RollingRoadButton()
        {
            // Setting CanNext first also keeps OnDeactivateAsync from disposing the model as the
            // wizard advances.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void SpeedTestButton()
        {
            EA.Publish(new SpeedVerificationIxladexWizardMessage(model));
        }

        public void EjectVehicle()
        {
            // The eject message is sent only when the roller check reports not turning; otherwise
            // the error panel is toggled and nothing is sent.
            if (!model.FastCheckForRollersTurning(false))
            {
                model.SendEjectVehicleMessage(true);

                return;
            }
            else ToggleErrorPanel(); // else we need to show error message.
        }

        public void ToggleErrorPanel()
        {
            // Reads the backing field and flips the state, so the two panels alternate. A second
            // eject while the rollers still turn hides the error again.
            if (showErrorText == System.Windows.Visibility.Visible)
            {
                ShowErrorText = System.Windows.Visibility.Collapsed;
                ShowEjectPanel = System.Windows.Visibility.Visible;
            }
            else
            {
                ShowEjectPanel = System.Windows.Visibility.Collapsed;
                ShowErrorText = System.Windows.Visibility.Visible;
            }
        }
    }
}
