/*
 * Looks up the vehicle that a tachograph serial number belongs to, routing by the tachograph model
 * held in CurrentTacho. The constructor rejects any missing data provider, stores all three
 * providers, and then passes itself to EA.Subscribe. Callers set CurrentTacho and then call a
 * VerifyTachograph overload. The integer form sends SE4000, Connekt and Smart2 to one provider
 * query and the 1381 family to another, while the text form serves Smart2 alone.
 */
using System;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using System.Diagnostics;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    /// <summary>
    /// Finds the vehicle that matches a tachograph serial number for the model in CurrentTacho.
    /// </summary>
    public class VerifyTachoModel : IVerifyTachoModel
    {
        /// <summary>
        /// Answers both VerifyTachograph overloads; whatever its query returns, including the
        /// result for an unknown serial number, goes straight back to the caller.
        /// </summary>
        private IVerifyTachoDataProvider _dataProvider;
        private IManufacturerDataProvider _manufacturerDataProvider;
        private IVehicleDataProvider _vehicleDataProvider;
       
        /// <summary>
        /// Must be set before either VerifyTachograph overload is called, because both read TachoId
        /// without a null check.
        /// </summary>
        public ITachographInformation CurrentTacho { get; set; }
        /// <summary>
        /// Public to read but assignable only from inside this class.
        /// </summary>
        public IManufacturer Manufacturer { get; private set; }
        public IVehicle Vehicle { get; private set; }

        public VerifyTachoModel(IVerifyTachoDataProvider dataProvider, IManufacturerDataProvider manufacturerDataProvider, IVehicleDataProvider vehicleDataProvider)
        {
            // The checks run in parameter order, so when several providers are null the exception
            // names only the first. Each one wraps an ArgumentNullException that carries no
            // parameter name.
            if(dataProvider == null)
                throw new SyleliaException( "ITachoDataProvider is NULL", new ArgumentNullException(), EnumErrorCode.ErrorError, new SyleliaAppExtendedExceptionInfo());

            if(manufacturerDataProvider == null)
                throw new SyleliaException( "IManufacturerDataProvider is NULL", new ArgumentNullException(), EnumErrorCode.ErrorError, new SyleliaAppExtendedExceptionInfo());

            if(vehicleDataProvider == null)
                throw new SyleliaException( "IVehicleDataProvider is NULL", new ArgumentNullException(), EnumErrorCode.ErrorError, new SyleliaAppExtendedExceptionInfo());
            
            _dataProvider = dataProvider;
            _manufacturerDataProvider = manufacturerDataProvider;
            _vehicleDataProvider = vehicleDataProvider;
            // Runs only after all three dependencies have passed their null checks.
            EA.Subscribe(this);
        }

        #region IVerifyTacho

        /// <summary>
        /// Numeric serial numbers are handled for SE4000, Connekt, Smart2 and the 1381 family. Any
        /// other model throws, with the serial number in the exception data.
        /// </summary>
        public IVehicle VerifyTachograph(int serialNumber)
        {
            // SE4000, Connekt and Smart2 share one query that also receives the model id, so the
            // provider can tell them apart; the 1381 branch passes only the serial number.
            if ((CurrentTacho.TachoId == EnumSupportedTachographModel.SE4000) || (CurrentTacho.TachoId == EnumSupportedTachographModel.Connekt)
                    || (CurrentTacho.TachoId == EnumSupportedTachographModel.Smart2))
            {
                return _dataProvider.VerifySE5000SerialData(CurrentTacho.TachoId, serialNumber);
            }
            else if ((CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381) || 
					 (CurrentTacho.TachoId == EnumSupportedTachographModel.SE1381) ||
					 (CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX1381V2))
            {
                // The three 1381 models are not distinguished, so the same serial number gives the
                // same result for each of them.
                return _dataProvider.VerifyQUARIREX1381SerialData(serialNumber);
            }
            else
            {
                Trace.WriteLine("Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                throw new SyleliaException("Invalid tachograph detected",
                                                EnumErrorCode.ErrorIOInvalidData,
                                                new SyleliaAppExtendedExceptionInfo()
                                                {
                                                    TachoType = CurrentTacho.TachoId,
                                                    SupportingData = "serialNumber = " + serialNumber
                                                });
            }       
        }

        /// <summary>
        /// Text serial numbers are accepted only for Smart2; every other model throws.
        /// </summary>
        public IVehicle VerifyTachograph(string serialNumber)
        {
            // Smart2 is the only model routed here. It uses the text overload of the provider
            // query that the integer form uses for SE4000, Connekt and Smart2.
            if (CurrentTacho.TachoId == EnumSupportedTachographModel.Smart2)
            {
                return _dataProvider.VerifySE5000SerialData(CurrentTacho.TachoId, serialNumber);
            }
            else
            {
                Trace.WriteLine("Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                // A null serial number still builds this message, because string concatenation
                // treats null as empty.
                throw new SyleliaException("Invalid tachograph detected",
                                                EnumErrorCode.ErrorIOInvalidData,
                                                new SyleliaAppExtendedExceptionInfo()
                                                {
                                                    TachoType = CurrentTacho.TachoId,
                                                    SupportingData = "serialNumber = " + serialNumber
                                                });
            }       
        }

        #endregion IVerifyTacho
    }
}
