/*
 * Wizard page view model whose country methods switch the Windows Forms keyboard input language
 * and adjust the page's navigation flags. Several country methods pass a culture name to
 * ChangeInputLanguage, which builds a CultureInfo and sets InputLanguage.CurrentInputLanguage from
 * it. Lang raises a Caliburn.Micro property change notification whenever it is set.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.MkIII
{
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Caliburn.Micro;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    public class LanguageViewModel : PageViewModel
    {
        private string _lang;

        #region Base Members

        public void SetLanguage(int language)
        {

        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        #region Public Members

        public string Lang
        {
            get { return _lang; }
            set
            {
                _lang = value;
                // The lambda form makes the notified property name follow a rename of Lang instead
                // of relying on a string.
                NotifyOfPropertyChange(() => Lang);
            }
        }

        #endregion
        #region Setting Keyboard language on a click
        public void ChangeInputLanguage(string ISOLang)
        {
            // new CultureInfo throws CultureNotFoundException for a name it does not recognise,
            // and FromCulture yields null when no installed input language matches the culture.
            InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(new CultureInfo(ISOLang));
        }
        #endregion

        #region Language Routines
        public void Help()
        {
        }

        public void UnitedKingdom()
        {
            // Enables the Next button before switching to the British English layout.
            CanNext = true;
            ChangeInputLanguage("en-GB");
        }

        public void Turkey()
        {
            ChangeInputLanguage("tr-TR");
        }

        public void Slovenia()
        {
        }

        public void Spain()
        {
        }

        public void Russia()
        {
            ChangeInputLanguage("ru-RU");
        }

        public void Romania()
        {
        }

        public void Portugal()
        {
        }

        public void Poland()
        {
        }

        public void Italy()
        {
        }

        public void Hungary()
        {
        }

        public void Germany()
        {
            // Germany clears CanNext, so choosing UnitedKingdom and then Germany leaves Next
            // disabled.
            CanNext = false;
            ChangeInputLanguage("de-DE");
        }

        public void France()
        {
            CanFinish = false;
        }

        public void Denmark()
        {
        }

        public void CzechRepublic()
        {
        }

        public void Croatia()
        {
        }

        public void Bulgaria()
        {
        }
        #endregion
    }
}
