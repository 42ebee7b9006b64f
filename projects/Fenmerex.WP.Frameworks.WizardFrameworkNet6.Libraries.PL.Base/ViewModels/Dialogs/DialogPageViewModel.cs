/*
 * Provides the base for a page shown inside a dialog: a Caliburn.Micro Screen that carries a
 * result, a cancelled flag, the two button captions and whether OK and Cancel are enabled. Both
 * buttons start enabled, and both captions start as WPResources.NoResource until a derived page
 * sets them. The OK, Cancel, Populate, UpdateModel and Init hooks do nothing here and Validate
 * returns true, so derived pages override only the ones they need.
 */
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs
{
    public abstract class DialogPageViewModel : Screen, IDialogPageViewModel
    {
        private bool canOK;
        private bool canCancel;

        protected DialogPageViewModel()
        {
            canOK = true;
            canCancel = true;

            ButtonOKCaption = WPResources.NoResource;
            ButtonCancelCaption = WPResources.NoResource;
        }

        public virtual object Result { get;  set; }

        public bool Cancelled { get; set; }
        public string ButtonOKCaption { get; set; }
        public string ButtonCancelCaption { get; set; }

        public virtual bool CanOK
        {
            get => canOK;
            // The setter is protected so only the page decides when its button is enabled, and the
            // change notification makes a bound OK button re-query it.
            protected set
            {
                canOK = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public virtual bool CanCancel
        {
            get => canCancel;
            protected set
            {
                canCancel = value;
                NotifyOfPropertyChange(() => CanCancel);
            }
        }

        protected virtual void ParentRefresh()
        {
            // When the page has no conductor parent, nothing is refreshed.
            if (Parent is IConductor conductor)
                conductor.Refresh();
        }

        #region IDialog
        public virtual void OK()
        {
        }

        public virtual void Cancel()
        {
        }
        #endregion

        public virtual void Populate()
        {
        }

        public virtual void UpdateModel()
        {
        }

        public virtual bool Validate() => true;

        public virtual void Init(ActionExecutionContext context)
        {
        }
    }
}
