using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
{
    /// <summary>
    /// Base page ViewModel
    /// </summary>
    public abstract class PageViewModel : Screen, IPageViewModel
    {
        //Page shrink required font sizes
        protected internal readonly double ShrinkDescriptionFontSize = ScreenSize.ScaleFontSize(14);

        /// <summary>
        /// Wizard CanCancel
        /// </summary>
        private bool _canCancel;

        /// <summary>
        /// Wizard Decription
        /// </summary>
        private string _description;

        /// <summary>
        /// Backing field for DoubleValue, which notifies on every set, even when the value is
        /// unchanged.
        /// </summary>
        private double _doubleValue;

        /// <summary>
        /// Wizard CanFinish
        /// </summary>
        private bool _canFinish;

        /// <summary>
        /// Wizard CanHelp
        /// </summary>
        private bool _canHelp;

        /// <summary>
        /// Wizard CanNext
        /// </summary>
        private bool _canNext;

        private bool _canDigiPrint;

        /// <summary>
        /// Wizard CanNavigate
        /// </summary>
        private bool _canNavigate = true;

        /// <summary>
        /// Wizard CanPrevious
        /// </summary>
        private bool _canPrevious;

        /// <summary>
        /// Wizard HelpBookmark
        /// </summary>
        private string _helpBookmark;

        /// <summary>
        /// Defaults: Cancel, Next and Help enabled; Previous, Finish and DigiPrint disabled;
        /// navigation allowed.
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
            get { return _doubleValue; }
            set
            {
                _doubleValue = value;
                NotifyOfPropertyChange(() => DoubleValue);
            }
        }

        /// <summary>
        /// call parent refresh method
        /// </summary>
        protected virtual void ParentRefresh()
        {
            // Asks the conducting parent to refresh when there is one; otherwise a
            // RefreshRequestedMessage is published on the event aggregator.
            var conductor = Parent as IConductor;
            if (conductor != null)
            {
                conductor.Refresh();
                return;
            }

            EA.Publish(new RefreshRequestedMessage());
        }

        /// <summary>
        /// A value indicating whether or not the view contains a search box
        /// </summary>
        public bool HasSearchBox { get; protected set; }

        /// <summary>
        /// Wizard Description
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
            protected set
            {
                _description = value;
                NotifyOfPropertyChange(() => Description);
            }
        }

        /// <summary>
        /// Wizard HelpBookmark
        /// </summary>
        public virtual string HelpBookmark
        {
            // Falls back to the description when no bookmark is set, so a page with neither gives
            // null.
            get { return string.IsNullOrWhiteSpace(_helpBookmark) ? _description : _helpBookmark; }
            protected set { _helpBookmark = value; }
        }

        /// <summary>
        /// Wizard CanCancel
        /// </summary>
        public virtual bool CanCancel
        {
            get { return _canCancel; }
            // Each flag setter notifies even when the value does not change.
            protected set
            {
                _canCancel = value;
                NotifyOfPropertyChange(() => CanCancel);
            }
        }

        /// <summary>
        /// Wizard CanFinish
        /// </summary>
        public virtual bool CanFinish
        {
            get { return _canFinish; }
            protected set
            {
                _canFinish = value;
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        /// <summary>
        /// Wizard CanNext
        /// </summary>
        public virtual bool CanNext
        {
            get { return _canNext; }
            protected set
            {
                _canNext = value;
                NotifyOfPropertyChange(() => CanNext);
            }
        }

        /// <summary>
        /// Wizard CanPrevious
        /// </summary>
        public virtual bool CanPrevious
        {
            get { return _canPrevious; }
            protected set
            {
                _canPrevious = value;
                NotifyOfPropertyChange(() => CanPrevious);
            }
        }

        /// <summary>
        /// Wizard CanHelp
        /// </summary>
        public virtual bool CanHelp
        {
            get { return _canHelp; }
            protected set
            {
                _canHelp = value;
                NotifyOfPropertyChange(() => CanHelp);
            }
        }

        public virtual bool CanDigiPrint
        {
            get { return _canDigiPrint; }
            protected set
            {
                _canDigiPrint = value;
                NotifyOfPropertyChange(() => CanDigiPrint);
            }
        }

        /// <summary>
        /// Wizard CanNavigate
        /// </summary>
        public virtual bool CanNavigate
        {
            get { return _canNavigate; }
            protected set
            {
                _canNavigate = value;
                NotifyOfPropertyChange(() => CanNavigate);
            }
        }

        /// <summary>
        /// Allows us to determine if the home button should do a typical cancel or a finish
        /// <p>Used when the home button goes from 'cancel' -> 'finish':</p>
        /// </summary>
        public EnumHomeButtonAction HomeButtonAction { get; set; } = EnumHomeButtonAction.Cancel;

        /// <summary>
        /// This happens on initialisation of the screen, usually performed before Populate
        /// but will be performed on a back and forth view of the screen, as well.
        /// </summary>
        public virtual void InitialisationAction()
        {
        }

        /// <summary>
        /// This occurs on Activation of the screen
        /// </summary>
        public virtual void Populate()
        {
        }

        /// <summary>
        /// This occurrs when the Next button has been clicked. Typically the model fields
        /// will be set with the relevant screen data
        /// </summary>
        public virtual void UpdateModel()
        {
        }

        /// <summary>
        ///   A method allowing to validate the data contained within the screen before users leave the page
        /// </summary>
        /// <returns>
        /// indicate whether validation is care out successfully or not.
        ///   if validation passed, true is returned. Otherwise, false.
        /// </returns>
        public virtual bool Validate()
        {
            // The default accepts the page; subclasses override to block leaving it.
            return true;
        }

        public virtual bool Cancel()
        {
            return true;
        }

        public virtual bool OnError()
        {
            return true;
        }

        public virtual bool CanWizardMoveForward()
        {
            return true;
        }

        public virtual bool CanWizardMoveBackwards()
        {
            return true;
        }

        /// <summary>
        /// Provides an optional mapping of context identifiers to resource names which are used for localising
        /// dynamically displayed page contexts.
        /// </summary>
        /// <remarks>
        /// <p>Subclasses may provide an override to perform dynamic mapping of contexts to resources,
        /// or simply return <i>null</i> if no context localisation is required.</p>
        /// </remarks>
        public virtual IEnumerable<KeyValuePair<string, string>> ContextResourceMap
        {
            // Null means no context localisation is needed.
            get { return null; }
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            return base.OnActivateAsync(cancellationToken);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
    }
}
