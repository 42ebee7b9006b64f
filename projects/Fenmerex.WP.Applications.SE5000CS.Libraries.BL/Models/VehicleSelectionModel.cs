/*
 * Turns the connected tachograph's reported model, software version, hardware strings and ADR
 * setting into one choice of vehicle-provider query, and holds the selected vehicle and current
 * page for a paged selection list. GetVehicles routes by TachoId: SE4000 derives an issue byte
 * from the software version and hardware issue, Connekt and the 1381 family switch on a trimmed
 * hardware number, and Smart2 uses a fixed issue. GetVehicleFromVehicleId reuses the same model
 * grouping to fetch a single vehicle by id. The selection state is independent of both queries,
 * and setting CurrentPage notifies listeners through OnCurrentPageChanged.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Diagnostics;
using System.Globalization;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs;


namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    /// <summary>
    /// Lists the vehicles that fit the connected tachograph, and holds the selected vehicle and the
    /// current list page.
    /// </summary>
    public class VehicleSelectionModel : IVehicleSelectionModel, IModelPaging
    {
        #region Members

        /// <summary>
        /// Only stored and returned through CurrentVehicleObject; neither GetVehicles nor
        /// GetVehicleFromVehicleId reads or sets it.
        /// </summary>
        private IVehicle currentVehicle;
        /// <summary>
        /// Starts at 0 by default and has no range check, so a negative or past-the-end page is
        /// stored and broadcast exactly as given.
        /// </summary>
        private int currentPage;

        #endregion Members

        #region Events

        /// <summary>
        /// Handlers receive this model as sender and the new page number in the args; when nobody
        /// has subscribed, a page change simply updates the field.
        /// </summary>
        public event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// A plain pass-through to currentVehicle: unlike CurrentPage, setting it raises no event.
        /// </summary>
        public IVehicle CurrentVehicleObject
        {
            get { return currentVehicle; }
            // Accepts null with no check, so a cleared selection reads back as null.
            set { currentVehicle = value; }
        }

        /// <summary>
        /// Setting the page always raises CurrentPageChanged, even when the value is unchanged.
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                // The field is written before the event is raised, so a handler that reads
                // CurrentPage sees the same value it was given in the event args.
                currentPage = value;
                OnCurrentPageChanged(new CurrentPageChangedEventArgs(value));
            }
        }

        #endregion Properties
        
        /// <summary>
        /// Set once in the constructor and never replaced; every vehicle query in this class goes
        /// through it.
        /// </summary>
        private readonly IVehicleDataProvider _dataProvider;
        public VehicleSelectionModel(IVehicleDataProvider dataProvider)
        {
            // Rejecting a null provider here means neither query method has to check it later.
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");

            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Picks a provider query by tachograph model. SE4000 and Smart2 results go through the
        /// null check at the end, while Connekt and the 1381 family return the provider result
        /// directly. canType is only passed on for Connekt and Smart2.
        /// </summary>
        public List<IVehicle> GetVehicles(short manufacturer, ITachographInformation currentTacho, ushort? canType = null)
        {
            // 1. we need to know which tach we have
            // 2. we need to know which version of that tach we have
            // 3. lastly we do the lookups on the manufacturers for specific vehicle types
            // 4. only return those vehicle types we need

            double tachoVersion;
            // Only the SE4000 and Smart2 branches assign this; the Connekt, 1381 and final else
            // branches return or throw instead. Definite assignment still holds at the final check
            // because those paths never reach it.
            List<IVehicle> vehicles;

            // Invariant culture makes "7.6" parse the same on every machine locale. If parsing
            // fails, tachoVersion stays 0, which puts an SE4000 into issue 0.
            double.TryParse(currentTacho.NormalisedSwVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out tachoVersion);
            // Drops the first three characters, so "ABCR01" gives "R01". This runs for every model
            // before branching, and throws ArgumentOutOfRangeException if the string is shorter
            // than three characters.
            string hwIssue = currentTacho.SystemSupplierEcuHardwareVersionNumber.Remove(0, 3);

            // TachoId is compared against each supported model in turn, and the first match
            // decides the whole query. currentTacho must not be null, because it is dereferenced
            // on the lines above, before any branch is taken.
            if (currentTacho.TachoId == EnumSupportedTachographModel.SE4000)
            {
                // Sent as the last argument of the SE4000 provider call. Worked examples: "7.5"
                // with any hardware issue gives 0, "7.6" with "R05" gives 0, "7.6" with "R04"
                // gives 1, and "8.0" gives 1.
                byte issueId;
        
                // Issue 0 applies below 7.6, and at exactly 7.6 only for the three listed hardware
                // issues; 7.6 with "R02" gives issue 1, as does 7.7 with "R01". The exact
                // comparison holds because "7.6" and "7.60" parse to the same double as the
                // literal.
                if (tachoVersion < 7.6 || (tachoVersion == 7.6 && (hwIssue == "R01" || hwIssue == "R03" || hwIssue == "R05")))
                {
                    // "7.59" parses below 7.6 and gives 0 whatever the hardware issue; "7.60"
                    // equals 7.6 and therefore still needs R01, R03 or R05 to give 0.
                    issueId = 0;
                }
                else
                {
                    // Reached for any version above 7.6, and for exactly 7.6 with any other
                    // hardware issue. That includes a lower-case "r01", because string == is an
                    // ordinal, case-sensitive comparison.
                    issueId = 1;
                }

                // AdrFalse passes true to the provider; AdrTrue and AdrBlank pass false. Any other
                // value throws.
                if (currentTacho.IsAdr == EnumTachoParameterValue.AdrFalse)
                {
                    // The same issueId reaches both provider calls, so the ADR value and the
                    // version-derived issue are chosen independently of each other.
                    vehicles = _dataProvider.GetVehiclesByManufacturerSE5000(currentTacho.TachoId, 
                                                                    manufacturer, 
                                                                    true,
                                                                    issueId);
                }
                else if (currentTacho.IsAdr == EnumTachoParameterValue.AdrTrue || currentTacho.IsAdr == EnumTachoParameterValue.AdrBlank)
                {
                    // A blank ADR value is treated like AdrTrue here. This matches the Connekt and
                    // Smart2 branches, where a blank value also yields false for isDigital.
                    vehicles = _dataProvider.GetVehiclesByManufacturerSE5000(currentTacho.TachoId, 
                                                                    manufacturer, 
                                                                    false,
                                                                    issueId);
                }
                else
                {
                    // Only an IsAdr value outside the three handled above lands here. The
                    // supporting data concatenates the parsed double using the current culture, so
                    // 7.6 is recorded as "7,6" on a machine with a comma decimal separator.
                    Trace.WriteLine("Invalid tachograph detected in VehicleSelectionModel.GetAllVehicles()");
                    throw new SyleliaException("Invalid tachograph detected",
                                            EnumErrorCode.ErrorIOInvalidData,
                                            new SyleliaAppExtendedExceptionInfo()
                                            {
                                                TachoType = currentTacho.TachoId,
                                                SupportingData = "tachoVersion = " + tachoVersion
                                            });
                }
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.Connekt)
            {
                // Digital only for AdrFalse; a blank ADR value counts as not digital.
                bool isDigital = (currentTacho.IsAdr == EnumTachoParameterValue.AdrFalse);
                // Drops the first six characters and throws if the string is shorter.
                string hwNumber = currentTacho.SystemSupplierEcuHardwareNumber.Remove(0, 6);

                // Unlike the SE4000 branch, the software version and hwIssue play no part in this
                // choice; only the trimmed hardware number and the ADR-derived flag select the
                // call. Example: a 14-character number ending in "900588RB" trims to "900588RB"
                // and takes the shared true case. The match is exact and case-sensitive, so extra
                // trailing characters or a lower-case letter reach default and throw.
                switch (hwNumber)
                {
                    // This number passes false as the third argument and the numbers listed below
                    // pass true. Any number not listed here throws, so a new Connekt hardware
                    // number needs its own case.
                    case "900588RA":
                        // canType is forwarded unchanged, so when the caller omits it, null
                        // reaches the provider.
                        return _dataProvider.GetVehiclesByManufacturerSE5000Connekt(manufacturer,
                                                                                    isDigital,
                                                                                    false,
                                                                                    canType);
                    // These eight labels fall through to a single call, so adding another label to
                    // this list is enough to route a new hardware number the same way.
                    case "900588RB":
                    case "900588RD":
                    case "900588RF":
                    case "900588EB":
                    case "900588EG":
                    case "900588RG":
                    case "900588EH":
                    case "900588RH":
                        // This call differs from the 900588RA case only in its third argument.
                        return _dataProvider.GetVehiclesByManufacturerSE5000Connekt(manufacturer,
                                                                                    isDigital,
                                                                                    true,
                                                                                    canType);
                    // The supporting data records the trimmed number rather than the full hardware
                    // string, so the first six characters do not appear in the exception.
                    default:
                        Trace.WriteLine("Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                        throw new SyleliaException("Invalid tachograph detected",
                                                EnumErrorCode.ErrorIOInvalidData,
                                                new SyleliaAppExtendedExceptionInfo()
                                                {
                                                    TachoType = currentTacho.TachoId,
                                                    SupportingData = "hwNumber = " + hwNumber
                                                });
                }
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.Smart2)
            {
                // Smart2 always uses issue 1, with no software or hardware version check.
                bool isDigital = (currentTacho.IsAdr == EnumTachoParameterValue.AdrFalse);

                // The issue byte is fixed for every Smart2, so neither the parsed version nor
                // hwIssue affects this branch's result.
                byte issueId;

                issueId = 1;

                // isDigital, the fixed issue and canType go to the provider. Like the SE4000
                // result, a null list here falls through to the manufacturer-id exception below
                // the if chain.
                vehicles = _dataProvider.GetVehiclesByManufacturerSmart2(manufacturer, isDigital, issueId, canType);
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381 || 
					 currentTacho.TachoId == EnumSupportedTachographModel.SE1381 ||
					 currentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381V2)
            {
                // get the hex number for the hw version
                string newHw = currentTacho.SystemSupplierEcuHardwareNumber.Remove(0, 5);
                // Each matching case sets this to the trimmed number itself and passes it as the
                // fifth argument, between four leading flags and three trailing ones. The Remove
                // above throws ArgumentOutOfRangeException when the hardware number has fewer than
                // five characters, before any case is tried.
                string smartHwFilter;
                // Drops the first five characters. Each known number maps to a fixed set of flags
                // for the provider. Unknown numbers do not throw; they fall back to the
                // manufacturer's vehicles regardless of hardware.
                switch (newHw)
                {
                    // In the 7550303 numbers, the odd endings pass true as the fourth flag and the
                    // even endings pass false; all other flags are the same.
                    case "7550303001":
                        // The full argument order here is true, false, true, true, filter, false,
                        // true, false. The calls for 001, 003 and 005 share every flag and differ
                        // only in the filter string.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    // The same flags as 001 except that the fourth is false; 004 and 006 repeat
                    // this pattern with their own filter strings.
                    case "7550303002":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    case "7550303003":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    case "7550303004":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    case "7550303005":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    case "7550303006":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                true,
                                                                                                false);
                    // The 7550333 numbers differ from the 7550303 ones only in the last two flags,
                    // which are false then true instead of true then false.
                    case "7550333003":
                        // The full order here is true, false, true, true, filter, false, false,
                        // true; 005 repeats it, and 004 and 006 clear only the fourth flag.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    case "7550333004":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    case "7550333005":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    case "7550333006":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    // The 0214203 and 2214303 pairs set the seventh flag; the 2214303 pair also
                    // clears the first flag and sets the third.
                    case "0214203001":
                        // The first flag is set, the second and third are clear, and the trailing
                        // flags read true, false, false. In this pair, and in each later numbered
                        // pair, the first number sets the fourth flag and the second clears it.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                true,
                                                                                                false,
                                                                                                false);
                    case "0214203002":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                true,
                                                                                                false,
                                                                                                false);
                    // Compared with 0214203001, only the first and third flags change: false and
                    // true instead of true and false.
                    case "2214303001":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                true,
                                                                                                false,
                                                                                                false);
                    case "2214303002":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                true,
                                                                                                false,
                                                                                                false);
                    // The 0210209, 2210309 and 4210309 pairs pass false for all three of the last
                    // flags.
                    case "0210209003":
                        // Uses the same four leading flags as the 0214203 pair, but all three
                        // trailing flags are false.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    case "0210209004":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    // Uses the same four leading flags as 2214303001, with all three trailing
                    // flags false.
                    case "2210309003":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    case "2210309004":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    // Only the 4210309 pair and 7550333007 set the second flag.
                    case "4210309003":
                        // The first flag is false and the second true; the third flag is clear for
                        // both 4210309 numbers.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                true,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    case "4210309004":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                false);
                    // The last flag is the only one this number sets.
                    case "1562313008":
                        // All four leading flags and the first two trailing flags are false.
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                false,
                                                                                                false,
                                                                                                false,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    // Although it shares the 7550333 prefix, its leading flags are true, true,
                    // false, false, whereas 7550333003 to 006 pass true, false, true and then a
                    // set or clear fourth flag.
                    case "7550333007":
                        smartHwFilter = newHw;
                        return _dataProvider.GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(manufacturer,
                                                                                                true,
                                                                                                true,
                                                                                                false,
                                                                                                false,
                                                                                                smartHwFilter,
                                                                                                false,
                                                                                                false,
                                                                                                true);
                    // Any trimmed number not listed ends here rather than throwing, including one
                    // that differs from a listed number only in letter case or by trailing spaces.
                    default:
                        // no match for the hardware number, fall back to all vehicles of the manufacturer
                        return _dataProvider.GetVehiclesByManufacturerQUARIREX1381RegardlessOfTachoHw(manufacturer);
                }
            }
            else
            {
                // Reached for any TachoId other than SE4000, Connekt, Smart2 and the three 1381
                // models. This exception carries only the model, with no version or hardware data.
                Trace.WriteLine("Invalid tachograph detected in VehicleSelectionModel.GetAllVehicles()");
                throw new SyleliaException("Invalid tachograph detected",
                                        EnumErrorCode.ErrorIOInvalidData,
                                        new SyleliaAppExtendedExceptionInfo()
                                        {
                                            TachoType = currentTacho.TachoId
                                        });
            }

            // Only SE4000 and Smart2 reach this point; every other branch has already returned or
            // thrown.
            if (vehicles != null)
                return vehicles;

            // A null list from the provider is reported as an unknown manufacturer id.
            throw new SyleliaException("Invalid Manufacturer Identification Number",
                                    EnumErrorCode.ErrorInvalidManufacturerId,
                                    new SyleliaAppExtendedExceptionInfo()
                                    {
                                        SupportingData = "manufacturer = " + manufacturer
                                    });
        }

        /// <summary>
        /// Returns null for a zero or negative vehicleId without checking the tachograph model.
        /// Otherwise it queries by model, and an unsupported model throws.
        /// </summary>
        public IVehicle GetVehicleFromVehicleId(int vehicleId, ITachographInformation currentTacho)
        {

            IVehicle vehicle = new Vehicle();
            // Example: a vehicleId of 0 or -3 returns null even when currentTacho is null, because
            // TachoId is only read inside this branch.
            if (vehicleId > 0)
            {
                // Groups the models the same way as GetVehicles, but here Connekt and Smart2 share
                // the SE4000 lookup, with the model id passed along.
                if ((currentTacho.TachoId == EnumSupportedTachographModel.SE4000) || (currentTacho.TachoId == EnumSupportedTachographModel.Connekt)
                    || (currentTacho.TachoId == EnumSupportedTachographModel.Smart2))
                {
                    // The provider result is returned as is. Unlike GetVehicles there is no null
                    // check, so a null from the provider reaches the caller in the same way as a
                    // non-positive id.
                    vehicle = _dataProvider.GetVehicleSE5000(currentTacho.TachoId, vehicleId);
                }
                else if ((currentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381) || 
                         (currentTacho.TachoId == EnumSupportedTachographModel.SE1381) ||
						 (currentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381V2))
                {
                    // Only the id is passed, so all three 1381 models share a single lookup.
                    vehicle = _dataProvider.GetVehicleQUARIREX1381(vehicleId);
                }
                else
                {
                    Trace.WriteLine("Invalid tachograph detected in VehicleSelectionModel.GetVehicleFromVehicleId()");
                    throw new SyleliaException("Invalid tachograph detected",
                                           EnumErrorCode.ErrorIOInvalidData,
                                           new SyleliaAppExtendedExceptionInfo()
                                           {
                                               TachoType = currentTacho.TachoId
                                           });
                }
            }
            else
                vehicle = null;

            return vehicle;
        }

        /// <summary>
        /// Virtual so subclasses can change or extend how the page change is raised.
        /// </summary>
        protected virtual void OnCurrentPageChanged(CurrentPageChangedEventArgs e)
        {
            // The null check means a page change with no subscribers does nothing beyond the field
            // update.
            if (CurrentPageChanged != null)
            {
                CurrentPageChanged(this, e);
            }
        }
    }
}
