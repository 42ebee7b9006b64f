/*
 * Reads sensor settings from a tachograph over a comms session. The constructor takes the tacho
 * data provider and resolves the settings data provider from the IoC container. It then builds the
 * pair model from that provider's SensorPairDataProvider, so the settings provider and pair model
 * share one pairing provider. ValidateTachoType accepts only one tachograph model. StartComms and
 * CloseComms throw a communication exception tagged with the stored tachograph type when the
 * provider reports failure. Disposing the model disposes the settings data provider.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    public class SensorSettings1324Model : DisposableObject, ISensorSettings1324Model
    {
        #region Fields

        /// <summary>
        /// Names that IoC.Get pairs with the values following them when the pair model is built.
        /// </summary>
        private const string SensorPair1324DataProviderParam = "sensorPair1324DataProvider";
        private const string TachoDataProviderParam = "tachoDataProvider";

        private readonly ISensorSettings1324DataProvider sensorSettingsDataProvider;
        private readonly ITachoDataProvider tachoDataProvider;

        #endregion

        #region Properties
        public ISensorPair1324Model SensorPairModel { get; private set; }

        #endregion

        #region Constructors

        public SensorSettings1324Model(ITachoDataProvider tachoDataProvider)
        {
            this.tachoDataProvider = tachoDataProvider;
            
            // Must be resolved before the next line, which reads its SensorPairDataProvider.
            sensorSettingsDataProvider = IoC.Get<ISensorSettings1324DataProvider>();

            // Arguments are passed as name/value pairs: the settings provider's pairing provider
            // and this model's tacho data provider.
            SensorPairModel = IoC.Get<ISensorPair1324Model>(SensorPair1324DataProviderParam, sensorSettingsDataProvider.SensorPairDataProvider, TachoDataProviderParam, this.tachoDataProvider);
        }

        #endregion

        #region ISensorSettingsModel

        /// <summary>
        /// True only for a QUARIREX_1386 tachograph; every other model fails validation.
        /// </summary>
        public bool ValidateTachoType()
        {
            bool status = false;

            var tacho = tachoDataProvider.GetTachoTypeFromDB();

            if (tacho.TachoId == EnumSupportedTachographModel.QUARIREX_1386)
            {
                status = true;
            }

            return status;
        }

        public bool StartComms()
        {
            // The tachograph record supplies both the session name and, on failure, the TachoType
            // reported in the exception.
            var tacho = tachoDataProvider.GetTachoTypeFromDB();

            if (sensorSettingsDataProvider.StartComms(tacho.TachoNameId) == false)
            {
                throw new SyleliaCommunicationException(
                    "Unable to start comms or set session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = tacho.TachoId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            return true;
        }

        public ISensorSettings ReturnSensorSettings()
        {
            // Passed straight through to the provider; no comms state is checked here.
            return sensorSettingsDataProvider.ReturnSensorSettings();
        }

        public bool CloseComms()
        {
            // Returns true or throws, so a false result never reaches the caller; the tachograph
            // is read only on the failure path.
            if (sensorSettingsDataProvider.CloseComms() == false)
            {
                var tachoType = tachoDataProvider.GetTachoTypeFromDB();
                
                throw new SyleliaCommunicationException(
                    "Unable to stop comms or set default session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = tachoType.TachoId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }
            return true;
        }

        #endregion
        #region Resource Disposal Methods

        protected override void DisposeOfManagedObjects()
        {
            // The settings provider comes from the container in the constructor and is disposed by
            // this model in the managed-object path.
            sensorSettingsDataProvider.Dispose();
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
