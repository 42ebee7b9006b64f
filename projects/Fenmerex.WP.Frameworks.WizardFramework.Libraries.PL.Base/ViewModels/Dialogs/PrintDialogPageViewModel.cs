/*
 * A dialog page with Yes and No buttons that collects a print count. Yes stays enabled only while
 * the count is above zero, and it stores the count as Result. No stores null and marks the page
 * cancelled.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs {
	using Caliburn.Micro;
	using Fenmerex.WP.Resources.Properties;
	using System.Linq.Expressions;

	public sealed class PrintDialogPageViewModel : DialogPageViewModel {
		#region Private Fields

		private int printCount;

		#endregion Private Fields

		#region Public Constructors

		public PrintDialogPageViewModel() {
			CanCancel = true;
			ButtonOKCaption = WPResources.button_Yes_Caption;
			ButtonCancelCaption = WPResources.button_No_Caption;
		}

		#endregion Public Constructors

		#region Public Properties

		public int PrintCount {
			get {
				return printCount;
			}
			set {
				printCount = value;
				// CanOK is computed from PrintCount, so each change must re-announce it.
				NotifyOfPropertyChange(() => CanOK);
				ParentRefresh();
			}
		}

		#endregion Public Properties

		#region Public Methods

		public override bool CanOK {
			get {
				return PrintCount > 0;
			}
		}

		public override void Cancel() {
			Result = null;
			Cancelled = true;
		}

		public override void OK() {
			Result = printCount;
			Cancelled = false;
		}

		public override void Init(ActionExecutionContext context) {
			// Setting the count through the property, rather than the field, starts it at 1, so
			// Yes is enabled at once.
			PrintCount = 1;
		}

		#endregion Public Methods
	}
}
