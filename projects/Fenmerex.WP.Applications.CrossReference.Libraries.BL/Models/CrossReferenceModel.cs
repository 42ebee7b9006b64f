/*
 * Serves cross-reference items that match a search term. The caller sets SearchTerm, then GetList
 * passes it to the injected data provider and returns whatever that provider finds.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Fenmerex.WP.Applications.CrossReference.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.BL.Models
{
	[Export(typeof (ICrossReferenceModel))]
	public sealed class CrossReferenceModel : ICrossReferenceModel
	{
		private readonly ICrossReferenceDataProvider provider;

		public CrossReferenceModel(ICrossReferenceDataProvider provider)
		{
			this.provider = provider;
			// Starting from an empty string rather than null lets GetList run before any term is
			// set, and it then sends an empty term to the provider.
			SearchTerm = string.Empty;
		}

		public string SearchTerm { get; set; }

		#region ICrossReferenceModel Members

		public IEnumerable<ICrossReferencedItem> GetList()
		{
			return provider.FindMatching(SearchTerm);
		}

		#endregion
	}
}
