/*
 * Picks the manufacturer list for a connected tachograph by reading its model, software version,
 * ADR setting and hardware numbers from ITachographInformation, then calling the matching
 * IManufacturerDataProvider query with flags fixed for each case. Each handled model has its own
 * branch that returns at once. A model no branch handles, an unrecognised Fenmerex ADR value or an
 * unknown SE5000Connekt hardware number writes a trace line and throws a SyleliaException with
 * InvalidTachograph. The class also keeps the chosen manufacturer, re-read from the provider by
 * ID, and a current page number, and every set of that number raises CurrentPageChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class ManufacturerSelectionModel : IManufacturerSelectionModel
    {
        /// <summary>
        /// Only CurrentManufacturerObject assigns this, so it is either null or the object the
        /// provider returned.
        /// </summary>
        private IManufacturer currentManufacturer;
        private int currentPage;

        private readonly IManufacturerDataProvider dataProvider;

        public event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;

        public IManufacturer CurrentManufacturerObject
        {
            get { return currentManufacturer; }
            // The passed object supplies only its ID, and the stored value is whatever
            // dataProvider.GetManufacturer returns for that ID. Null, or an ID of zero or below,
            // clears the selection.
            set { if (value != null && value.ManufacturerID > 0) { currentManufacturer = dataProvider.GetManufacturer(value.ManufacturerID); } else { currentManufacturer = null; } }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            // Raises CurrentPageChanged on every set, even when the value is unchanged, and
            // carries the new page number.
            set { currentPage = value; OnCurrentPageChanged(new CurrentPageChangedEventArgs(value)); }
        }

        public ManufacturerSelectionModel(IManufacturerDataProvider dataProvider)
        {
            // A null provider fails here rather than at the first lookup.
            this.dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
        }

        /// <summary>
        /// canType reaches only the SE5000Connekt and SE5000Smart2 queries; the Fenmerex and
        /// QUARIREX1381 queries do not take it.
        /// </summary>
        public List<IManufacturer> GetAllManufacturers(ITachographInformation currentTacho, ushort? canType = null)
        {
            // If NormalisedSwVersion does not parse, TryParse leaves tachoVersion at 0, which puts
            // a Fenmerex unit on PCB config 0 below. InvariantCulture makes "7.6" parse as 7.6
            // whatever the machine's decimal separator.
            double.TryParse(currentTacho.NormalisedSwVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out var tachoVersion);

            //extract PCB rev from system supplier hardware number
            string sysSupplierHardwarePartNumberRev = currentTacho.SystemSupplierEcuHardwareVersionNumber.Remove(0, 3);


            // The version parse and the Remove(0, 3) run before any model check, so
            // SystemSupplierEcuHardwareVersionNumber must be non-null with at least three
            // characters for every model, or the call throws. Example: "ABCR03" leaves "R03".
            if (currentTacho.TachoId == EnumSupportedTachographModel.Fenmerex)
            {                         

               

                // Worked cases: version "7.6" with rev "R03" gives 0, "7.6" with "R02" gives 1,
                // "7.5" gives 0 whatever the rev, and "8.0" gives 1.
                byte PCBversion;

                //check if tachoversion less than 7.6 OR tachoVersion equals 7.6 and REV id is R01, R03 or R05 then tachoconfig is set to 0
                if (tachoVersion < 7.6 || ((tachoVersion == 7.6) && (sysSupplierHardwarePartNumberRev == "R01" || sysSupplierHardwarePartNumberRev == "R03" || sysSupplierHardwarePartNumberRev == "R05")))
                {
                    //set pcb revision config to 0
                    PCBversion = 0;
                }
                else
                {
                    //set pcb revion config to 1 in all other cirqumstances
                    PCBversion = 1;
                }



                // A No for IsAdr passes true to the provider, so that flag is the reverse of the
                // ADR answer. Any IsAdr value other than No, Yes or Maybe throws an SyleliaException.
                if (currentTacho.IsAdr == EnumTachoParameterValue.No)
                    return dataProvider.GetAllManufacturersSE5000(true, PCBversion);

                // Maybe takes the same path as Yes, so both send false to the provider.
                if (currentTacho.IsAdr == EnumTachoParameterValue.Yes || currentTacho.IsAdr == EnumTachoParameterValue.Maybe)
                    return dataProvider.GetAllManufacturersSE5000(false, PCBversion);

                Trace.WriteLine($"Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.InvalidTachograph, new SyleliaAppExtendedExceptionInfo { TachoType = currentTacho.TachoId, SupportingData = $"tachoVersion = {tachoVersion}" });
            }

            if (currentTacho.TachoId == EnumSupportedTachographModel.SE5000Connekt)
            {
                // Same inversion as the Fenmerex branch, but here Yes, Maybe and any other value
                // all give false instead of throwing.
                var isADR = currentTacho.IsAdr == EnumTachoParameterValue.No;
                // This reads SystemSupplierEcuHardwareNumber, not the version number used above,
                // and drops its first six characters, so it needs at least six.
                var hwNumber = currentTacho.SystemSupplierEcuHardwareNumber.Remove(0, 6);
                // Only the second flag varies: 900588RA sends false, the eight numbers below it
                // send true, and any other number throws with the stripped number in
                // SupportingData.
                switch (hwNumber)
                {
                    case "900588RA":
                        return dataProvider.GetAllManufacturersSE5000Connekt(isADR, false, canType);
                    case "900588RB":
                    case "900588RD":
                    case "900588RF":
                    case "900588EB":
                    case "900588EG":
                    case "900588RG":
                    case "900588EH":
                    case "900588RH":
                        return dataProvider.GetAllManufacturersSE5000Connekt(isADR, true, canType);
                    default:
                        Trace.WriteLine($"Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                        throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.InvalidTachograph, new SyleliaAppExtendedExceptionInfo { TachoType = currentTacho.TachoId, SupportingData = $"hwNumber = {hwNumber}" });
                }
            }

            if (currentTacho.TachoId == EnumSupportedTachographModel.SE5000Smart2)
            {
                // No version or hardware check applies here and the second argument is always 1,
                // so this branch never throws.
                var isADR = currentTacho.IsAdr == EnumTachoParameterValue.No;
                //this does not look at the KConstant so will return both SMART2 Standard and SMART2 Plus
                return dataProvider.GetAllManufacturersSmart2(isADR, 1, canType);

            }         

            // These three models share one hardware table.
            if (currentTacho.TachoId == EnumSupportedTachographModel.QuarirexDigitalKline ||
                currentTacho.TachoId == EnumSupportedTachographModel.QuarirexDigitalStandKline || 
                currentTacho.TachoId == EnumSupportedTachographModel.LG2ECAN )
            {
                // Drops the first five characters; GetQUARIREX1381VehicleManufacturersCount strips
                // the same five, so both use the same key.
                var hwNumber = currentTacho.SystemSupplierEcuHardwareNumber.Remove(0, 5);
                // Each known number maps to a fixed set of seven flags and passes itself as the
                // fifth argument. In each pair of consecutive numbers (001/002, 003/004, 005/006)
                // the odd-ending one sends true as the fourth flag and the even-ending one false,
                // with the other flags equal.
                switch (hwNumber)
                {
                    case "7550303001":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, true, hwNumber, false, true, false);
                    case "7550303002":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, false, hwNumber, false, true, false);
                    case "7550303003":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, true, hwNumber, false, true, false);
                    case "7550303004":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, false, hwNumber, false, true, false);
                    case "7550303005":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, true, hwNumber, false, true, false);
                    case "7550303006":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, false, hwNumber, false, true, false);
                    case "7550333003":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, true, hwNumber, false, false, true);
                    case "7550333004":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, false, hwNumber, false, false, true);
                    case "7550333005":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, true, hwNumber, false, false, true);
                    case "7550333006":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, true, false, hwNumber, false, false, true);
                    case "0214203001":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, false, true, hwNumber, true, false, false);
                    case "0214203002":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, false, false, hwNumber, true, false, false);
                    case "2214303001":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, false, true, true, hwNumber, true, false, false);
                    case "2214303002":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, false, true, false, hwNumber, true, false, false);
                    case "0210209003":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, false, true, hwNumber, false, false, false);
                    case "0210209004":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, false, false, false, hwNumber, false, false, false);
                    case "2210309003":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, false, true, true, hwNumber, false, false, false);
                    case "2210309004":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, false, true, false, hwNumber, false, false, false);
                    case "4210309003":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, true, false, true, hwNumber, false, false, false);
                    case "4210309004":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, true, false, false, hwNumber, false, false, false);
                    case "1562313008":
                        return dataProvider.GetAllManufacturersQUARIREX1381(false, false, false, false, hwNumber, false, false, true);
                    case "7550333007":
                        return dataProvider.GetAllManufacturersQUARIREX1381(true, true, false, false, hwNumber, false, false, true);
                    // Unknown numbers fall back to the hardware-independent query instead of
                    // throwing, unlike the SE5000Connekt branch.
                    default:
                        return dataProvider.GetAllManufacturersQUARIREX1381RegardlessOfTachoHw();
                    
                   
                }
            }
      
            // Reached only by models that none of the branches above handle; SupportingData is
            // left unset here.
            Trace.WriteLine($"Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
            throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.InvalidTachograph, new SyleliaAppExtendedExceptionInfo{TachoType = currentTacho.TachoId});
        }

        /// <summary>
        /// gets the vehicle manufacturer count
        /// </summary>
        /// <param name="currentTacho"></param>
        /// <returns></returns>
        public int GetQUARIREX1381VehicleManufacturersCount(ITachographInformation currentTacho)
        {
            // Uses the same five-character strip as the QUARIREX1381 branch of
            // GetAllManufacturers, so the key matches hwNumber there; the tacho model is not
            // checked.
            return dataProvider.GetTachoVehicleConfigurationCount(currentTacho.SystemSupplierEcuHardwareNumber.Remove(0, 5));
        }


        public IManufacturer GetManufacturer(short id)
        {
            // Looks up by ID without changing CurrentManufacturerObject.
            return dataProvider.GetManufacturer(id);
        }

        protected virtual void OnCurrentPageChanged(CurrentPageChangedEventArgs e)
        {
            // The null-conditional call makes raising the event with no subscribers a no-op.
            CurrentPageChanged?.Invoke(this, e);
        }
    }
}
