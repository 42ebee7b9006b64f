/*
 * Language page with one public method per country, each meant to be bound as a view action. Some
 * methods switch the Windows Forms current input language by culture name, some change the wizard
 * buttons, and the rest have empty bodies. Button state depends on the last method called:
 * UnitedKingdom enables Next, Germany disables it, and France clears Finish. Lang only stores a
 * string and raises a change notification.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Linq.Expressions;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using InputLanguage = System.Windows.Forms.InputLanguage;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.MkIII
{
    public class LanguageViewModel: PageViewModel
    {
        
        public void SetLanguage(int language)
        {

        }
        
        private string _lang;

        /// <summary>
        /// Nothing in this class reads Lang; it only notifies the view of changes.
        /// </summary>
        public string Lang
        {
            get => _lang;
            set {
                _lang = value;
                NotifyOfPropertyChange(() => Lang);
            }
        }

        public void ChangeInputLanguage(string ISOLang)
        {
            // new CultureInfo throws for an unknown culture name; FromCulture then looks up an
            // installed input language for that culture.
            InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(new CultureInfo(ISOLang));
        }

         public void Help()
        {
            
        }
        public void UnitedKingdom()
        {
           // Next is set before the input language changes, so it stays enabled even if the
           // culture lookup throws.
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
            // Choosing Germany after UnitedKingdom disables Next again, because the last call
            // wins.
            CanNext = false;
            ChangeInputLanguage("de-DE");
        }

        public void France()
        {
            // France does not change the input language; it only clears CanFinish.
            CanFinish =false;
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

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            
            // Only forwards to the base; no state is reset here on deactivate.
            return (base.OnDeactivateAsync(close, cancellationToken));
        }
    }
}
