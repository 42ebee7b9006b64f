/*
 * Serves as the base for wizard pages: a Caliburn.Micro Screen that carries the description, the
 * help bookmark, what the Home button does, and the flags the wizard uses to enable its buttons
 * (Cancel, Previous, Next, Finish, Help, DigiPrint and Navigate). Each flag is virtual with a
 * protected setter that raises change notification, so a derived page can either set it or compute
 * it, as the selection pages do with CanNext. The lifecycle hooks Populate, UpdateModel, Validate,
 * Cancel, OnError and the move checks do nothing or return true here. ParentRefresh makes the
 * wizard re-read these values, through the conductor parent or a published message.
 */
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.ThemesNet6;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public abstract class PageViewModel : Screen, IPageViewModel
    {
        /// <summary>
        /// Computed once per instance by scaling a base size of 14 with ScreenSize.ScaleFontSize.
        /// </summary>
        protected internal readonly double ShrinkDescriptionFontSize = ScreenSize.ScaleFontSize(14);
        private string _description;
        private string _helpBookmark;
        private bool _canCancel;
        private bool _canPrevious;
        private bool _canNext;
        private bool _canFinish;
        private bool _canHelp;
        private bool _canDigiPrint;
        private bool _canNavigate;
        private double _doubleValue;

        private EnumHomeButtonAction _homeButtonAction = EnumHomeButtonAction.OnWizardFinishReturnToHomePage;

        /// <summary>
        /// By default Cancel, Next, Help and Navigate are on and Previous, Finish and DigiPrint are
        /// off; writing the fields directly raises no notifications during construction.
        /// </summary>
        protected PageViewModel()
        {
            _canCancel = true;
            _canPrevious = false;
            _canNext = true;
            _canFinish = false;
            _canHelp = true;
            _canNavigate = true;
            _canDigiPrint = false;
        }

        public double DoubleValue
        {
            get => _doubleValue;
            set
            {
                _doubleValue = value;
                NotifyOfPropertyChange(() => DoubleValue);
            }
        }

        /// <summary>
        /// Raises no change notification, so a view bound earlier sees a new value only after a
        /// refresh.
        /// </summary>
        public bool HasSearchBox { get; protected set; }

        public virtual string Description
        {
            get => _description;
            protected set
            {
                _description = value;
                NotifyOfPropertyChange(() => Description);
            }
        }

        public virtual string HelpBookmark
        {
            // Falls back to the _description field, not the virtual Description, so a page that
            // overrides the Description getter gets whatever its base setter stored; a bookmark of
            // only spaces also falls back.
            get => string.IsNullOrWhiteSpace(_helpBookmark) ? _description : _helpBookmark;
            // Setting the bookmark raises no change notification.
            protected set => _helpBookmark = value;
        }

        public virtual bool CanCancel
        {
            get => _canCancel;
            protected set
            {
                _canCancel = value;
                NotifyOfPropertyChange(() => CanCancel);
            }
        }

        public virtual bool CanFinish
        {
            get => _canFinish;
            protected set
            {
                _canFinish = value;
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        public virtual bool CanNext
        {
            get => _canNext;
            protected set
            {
                _canNext = value;
                NotifyOfPropertyChange(() => CanNext);
            }
        }

        public virtual bool CanPrevious
        {
            get => _canPrevious;
            protected set
            {
                _canPrevious = value;
                NotifyOfPropertyChange(() => CanPrevious);
            }
        }

        public virtual bool CanHelp
        {
            get => _canHelp;
            protected set
            {
                _canHelp = value;
                NotifyOfPropertyChange(() => CanHelp);
            }
        }

        public virtual bool CanDigiPrint
        {
            get => _canDigiPrint;
            protected set
            {
                _canDigiPrint = value;
                NotifyOfPropertyChange(() => CanDigiPrint);
            }
        }

        public virtual bool CanNavigate
        {
            get => _canNavigate;
            protected set
            {
                _canNavigate = value;
                NotifyOfPropertyChange(() => CanNavigate);
            }
        }

        /// <summary>
        /// Defaults to returning to the home page when the wizard finishes, and raises no change
        /// notification when changed.
        /// </summary>
        public EnumHomeButtonAction HomeButtonAction
        { get => _homeButtonAction; set => _homeButtonAction = value; }

        protected virtual void ParentRefresh()
        {
            // Pages without a conductor parent instead publish a RefreshRequestedMessage through
            // EA for whoever handles it.
            if (Parent is IConductor conductor)
                conductor.Refresh();
            else
                EA.Publish(new RefreshRequestedMessage());
        }

        public virtual void InitialisationAction()
        {
        }

        public virtual void Populate()
        {
        }

        public virtual void UpdateModel()
        {
        }

        public virtual bool Validate() => true;

        public virtual bool Cancel() => true;

        public virtual bool OnError() => true;

        public virtual bool CanWizardMoveForward() => true;
        public virtual bool CanWizardMoveBackwards() => true;

        /// <summary>
        /// Defaults to null, not an empty sequence, so callers receive null unless a page overrides
        /// it.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, string>> ContextResourceMap => null;

        /// <summary>
        /// Both overrides only call the base implementation.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            return base.OnActivateAsync(cancellationToken);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
    }
}
