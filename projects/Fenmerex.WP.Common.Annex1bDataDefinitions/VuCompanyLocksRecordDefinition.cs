using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// One company lock with its lock-in and lock-out times, the locking company and its card.
  /// </summary>
  public class VuCompanyLocksRecordDefinition : IVuCompanyLocksRecordDefinition
  {
        private TimeRealDefinition lockInTime;
        private TimeRealDefinition lockOutTime;
        private NameDefinition companyName;
        private AddressDefinition companyAddress;
        private FullCardNumberDefinition companyCardNumber;
        
        /// <summary>
        /// Company card insertion and lock in time
        /// </summary>
        public TimeRealDefinition LockInTime
        { get { return lockInTime; } set { lockInTime = value; } }

        /// <summary>
        /// Company card withdrawal and lock out time
        /// </summary>
        public TimeRealDefinition LockOutTime
        { get { return lockOutTime; } set { lockOutTime = value; } }

        /// <summary>
        /// Name of the company or workshop straight away locking the vehicle
        /// </summary>
        public NameDefinition CompanyName 
        { get { return companyName; } set { companyName = value; } }

        /// <summary>
        /// Address of the company or workshop straight away locking the vehicle
        /// </summary>
        public AddressDefinition CompanyAddress
        { get { return companyAddress; } set { companyAddress = value; } }

        /// <summary>
        /// Company card number
        /// </summary>
        public FullCardNumberDefinition CompanyCardNumber
        { get { return companyCardNumber; } set { companyCardNumber = value; } }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    /// <param name="lockIn">Company card insertion and lock in time</param>
    /// <param name="lockOut">Company card withdrawal and lock out time</param>
    /// <param name="name">Name of the company or workshop straight away locking the vehicle</param>
    /// <param name="address">Address of the company or workshop straight away locking the vehicle</param>
    /// <param name="cardNum">Company card number</param>
    public VuCompanyLocksRecordDefinition(TimeRealDefinition lockIn, TimeRealDefinition lockOut,
                               NameDefinition name, AddressDefinition address, 
                               FullCardNumberDefinition cardNum)
    {
            // Every reference passed in is stored as given, with no null check and no copy.
            lockInTime = lockIn;
            lockOutTime = lockOut;
            companyName = name;
            companyAddress = address;
            companyCardNumber = cardNum;
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuCompanyLocksRecordDefinition()
    {
      // Each field gets its own new default object, so no two empty records share a member and
      // none of them is null.
      lockInTime = new TimeRealDefinition();
      lockOutTime = new TimeRealDefinition();
      companyName = new NameDefinition();
      companyAddress = new AddressDefinition();
      companyCardNumber = new FullCardNumberDefinition();
    }
  }
}
