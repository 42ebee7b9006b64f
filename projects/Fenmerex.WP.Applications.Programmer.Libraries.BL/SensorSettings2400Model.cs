/*
 * Wraps the data provider for the 2400 tachograph's sensor settings. The constructor gets that
 * provider from the IoC container and builds the sensor pair model from the provider's own
 * SensorPairDataProvider and the same tacho data provider, so both models work on one link.
 * Callers are expected to call StartComms, then read or update settings, then CloseComms. A
 * failure to open or close comms is thrown as an exception; it is never returned as false. Each
 * call that needs the tacho type reads it from the database again.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SensorSettings2400Model : DisposableObject, ISensorSettings2400Model
    {
        /// <summary>
        /// These are constructor parameter names. They are passed to IoC.Get so each value is bound
        /// to the matching argument of the sensor pair model's constructor.
        /// </summary>
        private const string SensorPair2400DataProviderParam = "sensorPair2400DataProvider";
        private const string TachoDataProviderParam = "tachoDataProvider";

        private readonly ISensorSettings2400DataProvider sensorSettingsDataProvider;
        private readonly ITachoDataProvider tachoDataProvider;

        public ISensorPair2400Model SensorPairModel { get; private set; }

        public SensorSettings2400Model(ITachoDataProvider tachoDataProvider)
        {
            this.tachoDataProvider = tachoDataProvider;

            // Resolved here instead of injected, so this model owns the provider and disposes it
            // in DisposeOfManagedObjects.
            sensorSettingsDataProvider = IoC.Get<ISensorSettings2400DataProvider>();

            // The arguments alternate between name and value. The pair model receives the settings
            // provider's pair provider, so both models share it.
            SensorPairModel = IoC.Get<ISensorPair2400Model>(
                SensorPair2400DataProviderParam, sensorSettingsDataProvider.SensorPairDataProvider,
                TachoDataProviderParam, this.tachoDataProvider);
        }

        public bool StartComms()
        {
            // Get ExtendedTacho data
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();

            // The session is started by the tacho's name id. A false result becomes an exception
            // tagged with the tacho id, so the only value this method returns is true.
            if (!sensorSettingsDataProvider.StartComms(tachoType.TachoNameId))
            {
                // Finish
                throw new SyleliaExceptions.SyleliaCommunicationException("Unable to start comms or set session", EnumErrorCode.UNKNOWN_PROBLEM,
                                                   new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                   {
                                                       TachoType = tachoType.TachoId,
                                                       SupportingData =
                                                           "Unable to get exact error due to code abstraction"
                                                   });
            }
            return true;
        }

        public ISensorSettings ReturnSensorSettings()
        {
            // Returns the provider's settings unchanged. Unlike the digital model, no field is
            // sanitised here.
            ISensorSettings _SensorSettings = sensorSettingsDataProvider.ReturnSensorSettings();
            
            // Finished
            return _SensorSettings;
        }

        public bool SensorSettingUpdate(ISensorSetting sensorSetting)
        {
            // Get ExtendedTacho data
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();
            // Opens a comms session for the tacho's name id before each write. The value it
            // returns is not checked, and only the result of UpdateSenderType reaches the caller.
            sensorSettingsDataProvider.StartCommsSession(tachoType.TachoNameId);

            return sensorSettingsDataProvider.UpdateSenderType(sensorSetting);
        }

        public bool ValidateTachoType()
        {
            // Default is False
            bool success = false;

            // Check if we are an 8101 or a V84 only
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();
            // Returns true only for the 8101 and the DTCO 1319 V84. Every other model, including
            // the 2400 itself, yields false.
            if ((tachoType.TachoId == EnumSupportedTachographModel.TYPE_8101) ||
                (tachoType.TachoId == EnumSupportedTachographModel.TYPE_DTCO_1319_V84))
            {
                success = true;
            }
            return success;
        }

        public bool CloseComms()
        {
            // The tacho type is read only on the failure path, where it tags the exception.
            if (!sensorSettingsDataProvider.CloseComms())
            {
                // Finish
                ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();

                throw new SyleliaExceptions.SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.UNKNOWN_PROBLEM,
                                                   new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                   {
                                                       TachoType = tachoType.TachoId,
                                                       SupportingData =
                                                           "Unable to get exact error due to code abstraction"
                                                   });
            }
            return true;
        }

        /// <summary>
        /// Disposes the provider that the constructor resolved from the container. It runs before
        /// the base cleanup.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            //dispose of IDisposables from the services
            sensorSettingsDataProvider.Dispose();

            //call base implementation
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            //nothing to dispose
            base.DisposeOfUnmanagedObjects();
        }
    }
}
