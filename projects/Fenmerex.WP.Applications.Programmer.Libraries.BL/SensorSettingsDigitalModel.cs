/*
 * Manages sensor settings for digital tachographs and picks a data provider to match the connected
 * model. DTCO 1381 V2 and V2.2 get the provider registered under the key "1381"; all other models
 * get the default one. Comms follow the order StartComms, then read or update, then CloseComms,
 * and failures to open or close are thrown. Second source of motion support is decided from the
 * version string and the hardware part number. For SE5000 units the part number is looked up in an
 * XML file; for 1381 units one character of it is checked.
 */
using System;
using System.Xml;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.Messages;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SensorSettingsDigitalModel : DisposableObject, ISensorSettingsDigitalModel
    {
        /// <summary>
        /// A relative path, so XmlDocument.Load resolves it against the process's current
        /// directory.
        /// </summary>
        private const string TachoHardwareTypeFileName = "TachoHardwareType.xml";
        private const string SensorPairDigitalDataProviderParam = "sensorPairDigitalDataProvider";
        private const string TachoDataProviderParam = "tachoDataProvider";
        private readonly ISensorSettingsDigitalDataProvider sensorSettingsDataProvider;
        private readonly ITachoDataProvider tachoDataProvider;

        public ISensorPairDigitalModel SensorPairModel { get; private set; }

        public SensorSettingsDigitalModel(ITachoDataProvider tachoDataProvider)
        {
            Trace.WriteLine("SensorSettingsDigitalModel-Constructor() entered.");

            this.tachoDataProvider = tachoDataProvider;

            // The tacho type is read from the database twice here. Only the 1381 V2 and V2.2 get
            // the keyed provider.
            if ((tachoDataProvider.GetTachoTypeFromDB().TachoId == EnumSupportedTachographModel.TYPE_DTCO_1381_V2) ||
            (tachoDataProvider.GetTachoTypeFromDB().TachoId == EnumSupportedTachographModel.TYPE_DTCO_1381_V22))
            {
                sensorSettingsDataProvider = IoC.Get<ISensorSettingsDigitalDataProvider>("1381");
            }
            else
            {
                sensorSettingsDataProvider = IoC.Get<ISensorSettingsDigitalDataProvider>();
            }

            Trace.WriteLine("SensorSettingsDigitalModel-Constructor(): About to assign SensorPairModel property.");
   
           
            // The pair model shares the chosen settings provider's pair provider, so it also
            // follows the 1381-or-default choice.
            SensorPairModel = IoC.Get<ISensorPairDigitalModel>(
                SensorPairDigitalDataProviderParam, this.sensorSettingsDataProvider.SensorPairDataProvider,
                TachoDataProviderParam, this.tachoDataProvider);
        }

        public bool StartComms()
        {
            // Get ExtendedTacho data
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();

            // A false result is turned into an exception tagged with the tacho id. The caller
            // therefore sees either true or a throw.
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
            ISensorSettings _SensorSettings = sensorSettingsDataProvider.ReturnSensorSettings();

            // For any state other than NOT_SUPPORTED, the C3 speed factor on the returned object
            // is set to 0 before the caller sees it.
            if (_SensorSettings.SecondSourceOfMotion.SecondSourceOfMotionEnabled !=
                EnumSecondSourceOfMotionSupported.NOT_SUPPORTED)
            {
                /* Sanitise Sensing Header C3 values. FW PR4766 & PR5360 */
                _SensorSettings.SecondSourceOfMotion.C3SpeedFactor = 0;
            }

            // Finished
            return _SensorSettings;
        }

        public bool SensorSettingUpdate(IDigitalSensorSetting digitalSensorSetting)
        {
            // Get ExtendedTacho data
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();
            // Opens a session for the tacho's name id before the write. Its return value is not
            // checked.
            sensorSettingsDataProvider.StartCommsSession(tachoType.TachoNameId);

            return sensorSettingsDataProvider.UpdateDigitalSensorSetting(digitalSensorSetting);
        }

        public bool ValidateTachoType()
        {
            // Default is False
            bool success = false;

            // Check if we are a digital
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();
            // Accepts any tacho whose type reports IsDigital; the model id is not checked.
            if (tachoType.IsDigital)
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Only SE5000, SE5000_V2, DTCO 1381 V2 and DTCO 1381 V22 can return true. Every other
        /// model falls through to false.
        /// </summary>
        public bool ConnectedTachographSupportsSecondSourceOfMotion()
        {
            // If TryParse fails it sets version to 0, not 1. For example, "v7.4" fails to parse,
            // the version checks below fail, and the method returns false.
            double version = 1; //Default, never actually used
            ITachoType tachoType = tachoDataProvider.GetTachoTypeFromDB();

            if ((tachoType.TachoId == EnumSupportedTachographModel.TYPE_DTCO_SE5000) ||
                (tachoType.TachoId == EnumSupportedTachographModel.TYPE_DTCO_SE5000_V2))
            {
                // AllowDecimalPoint with the invariant culture accepts "7.4" but rejects "7,4",
                // signs and surrounding whitespace.
                if (!Double.TryParse(tachoType.Version, System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture, out version))
                {
                    Trace.WriteLine(string.Format("Failure trying to parse an SE5000's version number of: {0}.", tachoType.Version));
                }

                // For example, "7.4" or "8.0" goes on to the XML part number lookup, while "7.3"
                // returns false.
                if (version >= 7.4) //FW PR4766 & PR5360 Implementation - Weak Implementation. Given code abstraction.
                {
                    return GetHardwarePartNumber("Fenmerex", tachoType.TachoId);
                }
            }
            else if ((tachoType.TachoId == EnumSupportedTachographModel.TYPE_DTCO_1381_V2) ||
                     (tachoType.TachoId == EnumSupportedTachographModel.TYPE_DTCO_1381_V22))
            {
                if (!Double.TryParse(tachoType.Version, System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture, out version))
                {
                    Trace.WriteLine(string.Format("Failure trying to parse an DTCO1381 version number of: {0}.", tachoType.Version));
                }

                if (version >= 2) //FW PR5360 Implementation
                {
                   // Read for both the V2 and V2.2 paths, though only the V2 path uses it.
                   string hardwarePartNo =  sensorSettingsDataProvider.DetermineTachoPartNumber(tachoType.TachoId);

                   // For example, version "2.2" returns true without inspecting the part number,
                   // while "2.1" checks the character.
                   if (version >= 2.2)
                   {
                       // 11 index is the hardware component of the HTPN.
                       // In a DTCO 1381V2.2 all models are supported for SOM.
                      return true;
                   }
                       // In a DTCO1381V2 only the X model is supported.
                   return hardwarePartNo[11].Equals('9');
                }
            }
            return false;
        }

        /// <summary>
        /// Goes back to the database on every read; it is not a cached value.
        /// </summary>
        public ITachoType ConnectedTachograph //FW PR4766 Implementation 
        {
            get
            {
                return tachoDataProvider.GetTachoTypeFromDB();
            }
        }

        /// <summary>
        /// Returns whether the tacho's part number appears under the named manufacturer in the XML
        /// file, not the part number itself.
        /// </summary>
        private bool GetHardwarePartNumber(string myManufacturer, EnumSupportedTachographModel myTachoType)
        {
            string hardwarePartNo = sensorSettingsDataProvider.DetermineTachoPartNumber(myTachoType);

            XmlDocument doc = new XmlDocument();
            // With a null resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;

            try
            {
                doc.Load(TachoHardwareTypeFileName);
                // Expects a root data element whose tachomanufacturer children each hold a
                // manufacturername element.
                XmlNodeList tachoManufacturers = doc.SelectNodes("/data/tachomanufacturer");

                foreach (XmlNode manufacturer in tachoManufacturers)
                {
                    // A tachomanufacturer without manufacturername makes SelectSingleNode return
                    // null. The NullReferenceException that follows is handled by the catch below.
                    if (manufacturer.SelectSingleNode("manufacturername").InnerText.Equals(myManufacturer))
                    {
                        // The manufacturername node is among these children, so its text is
                        // compared too. The match is exact and case-sensitive on the whole
                        // InnerText.
                        XmlNodeList hardwareList = manufacturer.ChildNodes;

                        foreach (XmlNode hardwareType in hardwareList)
                        {
                            if (hardwareType.InnerText.Equals(hardwarePartNo))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                //Not allowed to throw an exception. 
                 EA.Publish(new ThreadingExceptionMessage(this, e));
            }

            // Also reached after any exception, such as a missing file or malformed XML. That
            // exception is published as a ThreadingExceptionMessage instead of being thrown.
            return false;
        }

        public bool CloseComms()
        {
            // The tacho type is read only to tag the exception when closing fails.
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
        /// Disposes whichever provider the constructor chose, then runs the base cleanup.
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
