/*
 * Groups a card type, an issuing member state and a card number. The parameterless constructor
 * gives each part a fresh default object. The other constructor stores the given references, so
 * records built from the same objects share them, and a change made through one record shows in
 * the others.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class FullCardNumberDefinition : IFullCardNumberDefinition
	{
		EquipmentTypeDefinition cardType;
		NationNumericDefinition cardIssuingMemberState;
		CardNumberDefinition cardNumber;

		public EquipmentTypeDefinition CardType
		{
			get { return cardType; }
			set { cardType = value; }
		}
		public NationNumericDefinition CardIssuingMemberState
		{
			get { return cardIssuingMemberState; }
			set { cardIssuingMemberState = value; }
		}
		public CardNumberDefinition CardNumber
		{
			get { return cardNumber; }
			set { cardNumber = value; }
		}

		public FullCardNumberDefinition(EquipmentTypeDefinition type, NationNumericDefinition memberState, CardNumberDefinition number) 
		{
			this.cardType = type;
			this.cardIssuingMemberState = memberState;
			this.cardNumber = number;
		}
		public FullCardNumberDefinition() 
		{
			this.cardType = new EquipmentTypeDefinition();
			this.cardIssuingMemberState = new NationNumericDefinition();
			this.cardNumber = new CardNumberDefinition();
		}
	}
}
