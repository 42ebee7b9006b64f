namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumerated types of inserted tachograph cards required by the WPU
    /// </summary>
    public enum TachoInsertedCardType
    {
        /// <summary>
        /// No card is inserted
        /// </summary>
        NoCardInserted = 0,

        /// <summary>
        /// An incorrect card has been inserted e.g. a DriverCard has been inserted on the passenger side
        /// </summary>
        IncorrectCardType = 1,

        /// <summary>
        /// An inserted card type has been reported but has not been identified by the WPU library
        /// </summary>
        UnknownCardType = 2,

        /// <summary>
        /// A Workshop Card has been inserted in the Tachograph
        /// </summary>
        WorkshopCard = 3,

        /// <summary>
        /// A Driver Card has been inserted in the Tachograph
        /// </summary>
        DriverCard = 4,

        /// <summary>
        /// A Company Card has been inserted in the Tachograph
        /// </summary>
        CompanyCard = 5,
        // The names part 134's PinFunctionDataProvider uses for the card it finds: aliases.
        Incorrect = IncorrectCardType,
        None = NoCardInserted,
        // The names part 161's stand-in of that provider uses (slot byte 0: none; 2: the workshop card asked for; else
        // incorrect).
        TCTNone = NoCardInserted,
        TCTSpecificCardType = WorkshopCard,
        TCTThirdPartyCard = IncorrectCardType,
        Workshop = WorkshopCard,
    }
}
