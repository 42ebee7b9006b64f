/*
 * Collects a free-text search term from an on-screen keyboard and hands it to the model when the
 * wizard calls UpdateModel. The constructor builds the keyboard and wires its events. Each key
 * press copies the keyboard's output into searchTerm and enables Next once the output has two or
 * more characters. Enter publishes an auto-advance message only while Next is enabled, and Escape
 * publishes a message that closes the wizard. Loading the view throws when the EULA check fails.
 */
namespace Fenmerex.WP.Applications.CrossReference.Libraries.PL.ViewModels.Pages
{
    using System;

    using Caliburn.Micro;

    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Common.Helpers.CaliburnMicroExtensions;
    using Common.Utils;
    using Common.XCut.Enum;
    using Common.XCut.SyleliaExceptions;
    using Frameworks.WizardFramework.Contracts.PL;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    using Resources.Properties;

    public sealed class PageSearchForPartsViewModel : PageViewModel
    {
        private readonly KeyboardShellViewModel keyboard;
        private readonly ISearchTerm model;

        private string searchTerm;

        public PageSearchForPartsViewModel(ISearchTerm model)
        {
            this.model = model;

            // Starting empty means UpdateModel writes an empty string, not null, if no key was
            // pressed.
            this.searchTerm = string.Empty;
            Description = WPResources.CrossReference;
            CanNext = false;

            this.keyboard = MakeKeyboard();
        }

        private KeyboardShellViewModel MakeKeyboard()
        {
            // The keyboard's minimum of 2 is checked again separately in KeyboardKeyPressed, so
            // both must change together.
            var parameter = new Parameter
            {
                ParamIdentifier = WPResources.CRSearch,
                MinParamLength = 2,
                MaxParamLength = 40,
                ParameterType = KeyboardInputType.FreeInput,
                DefaultContent = string.Empty
            };

            var vm = new KeyboardShellViewModel(KeyboardInputType.FreeInput, parameter, Resources.Utils.CurrentCulture.Name);

            vm.EnterPressed += KeyboardEnterPressed;
            vm.EscapePressed += KeyboardEscapePressed;
            vm.KeyPressed += KeyboardKeyPressed;

            return vm;
        }

        private void KeyboardKeyPressed(object sender, EventArgs e)
        {
            // The explicit cast throws if the sender is not an IKeypadViewModel.
            var keyboardModel = (Common.Controls.KeyboardControl.PL.Interfaces.IKeypadViewModel)sender;
            CanNext = keyboardModel.OutputContent.Length >= 2;
            this.searchTerm = keyboardModel.OutputContent;
            // ParentRefresh follows every CanNext change, as in the results page.
            ParentRefresh();
        }

        private static void KeyboardEscapePressed(object sender, EventArgs e)
        {
            EA.Publish(new CloseWizardMessage());
        }

        private void KeyboardEnterPressed(string outputcontent)
        {
            // Enter with fewer than two characters typed does nothing.
            if (CanNext) EA.Publish(new AutoAdvanceWizardMessage());
        }

        public KeyboardShellViewModel Keyboard
        {
            get { return this.keyboard; }
        }

        public override void UpdateModel()
        {
            // Copies the last keyboard output seen, not a live read from the keyboard.
            this.model.SearchTerm = this.searchTerm;
        }

        protected override void OnViewLoaded(object view)
        {
            if (!EULAValidation.AllowApplicationStart())
            {
                // Throwing here skips base.OnViewLoaded, so the view never finishes loading.
                throw new SyleliaException("EULA validation failed", EnumErrorCode.NotImplemented, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
        }
    }
}
