/*
 * Gives a page hosted in the dialog shell its default state: both buttons start enabled, both
 * captions start at the shared NoResource text, and each hook is an empty virtual, so a page
 * overrides only what it needs. The shell copies the captions, reads CanOK and CanCancel from this
 * object, and calls OK or Cancel before it reads Result and Cancelled.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;
using Fenmerex.WP.Resources.Properties;
using Caliburn.Micro;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs
{
    //Base ViewModel for ViewModel hosting DLG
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

        public virtual object Result { get; set; }

        public bool Cancelled { get; set; }

        public string ButtonOKCaption { get; set; }
        public string ButtonCancelCaption { get; set; }

        /// <summary>
        /// Only subclasses can set this, and each set raises change notification so a bound OK
        /// button re-evaluates whether it is enabled.
        /// </summary>
        public virtual bool CanOK
        {
            get { return canOK; }
            protected set
            {
                canOK = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public virtual bool CanCancel
        {
            get { return canCancel; }
            protected set
            {
                canCancel = value;
                NotifyOfPropertyChange(() => CanCancel);
            }
        }

        /// <summary>
        /// Does nothing when the parent is not a conductor, for example when the page has no parent
        /// yet.
        /// </summary>
        protected virtual void ParentRefresh()
        {
            if (Parent is IConductor)
                (Parent as IConductor).Refresh();
        }

        // Do not remove -> so that they can be overwritten in child classes
        public virtual void OK()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void Populate()
        {
        }

        public virtual void UpdateModel()
        {
        }

        public virtual bool Validate()
        {
            return true;
        }

        public virtual void Init(ActionExecutionContext context)
        {
        }
    }
}
