/*
 * Pairs a surname and first names, each a NameDefinition of one code-page byte plus 35 name bytes.
 * The parameterless constructor allocates both, while the other stores the given references
 * without copying them.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class HolderNameDefinition : IHolderNameDefinition
	{
		NameDefinition holderSurname;
		NameDefinition holderFirstNames;

		public NameDefinition HolderSurname
		{
			get { return holderSurname; }
			set { holderSurname = value; }
		}
		public NameDefinition HolderFirstNames
		{
			get { return holderFirstNames; }
			set { holderFirstNames = value; }
		}

		public HolderNameDefinition(NameDefinition surname, NameDefinition firstNames) 
		{
			this.holderSurname = surname;
			this.holderFirstNames = firstNames;
		}
		public HolderNameDefinition() 
		{
			this.holderSurname = new NameDefinition();
			this.holderFirstNames = new NameDefinition();
		}
	}
}
