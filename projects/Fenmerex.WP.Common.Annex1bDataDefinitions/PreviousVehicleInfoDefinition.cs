/*
 * Pairs a vehicle registration identification with a card withdrawal time. The parameterless
 * constructor gives both a fresh default object. The other constructor stores the given references
 * as they are, without null checks, so the caller and this object share them.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class PreviousVehicleInfoDefinition : IPreviousVehicleInfoDefinition
	{
		VehicleRegistrationIdentificationDefinition vehicleRegistrationIdentification;
		TimeRealDefinition cardWithdrawalTime;

		public VehicleRegistrationIdentificationDefinition VehicleRegistrationIdentification
		{
			get { return vehicleRegistrationIdentification; }
			set { vehicleRegistrationIdentification = value; }
		}
		public TimeRealDefinition CardWithdrawalTime
		{
			get { return cardWithdrawalTime; }
			set { cardWithdrawalTime = value; }
		}

		public PreviousVehicleInfoDefinition(VehicleRegistrationIdentificationDefinition vehRegId, TimeRealDefinition withdrawl) 
		{
			this.vehicleRegistrationIdentification = vehRegId;
			this.cardWithdrawalTime = withdrawl;
		}
		public PreviousVehicleInfoDefinition() 
		{
			this.vehicleRegistrationIdentification = new VehicleRegistrationIdentificationDefinition();
			this.cardWithdrawalTime = new TimeRealDefinition();
		}
	}
}
