/*
 * Builds the read/modify parameter groups for the tachograph type read from the database, each
 * group backed by its own data provider, and lets a caller page through the groups, load and save
 * their parameters, and read or write single RDIs. The constructor allocates one com port and
 * passes it to every provider; the providers for the multi-group types also get the fingerprint
 * and one shared comms-state object, so they all work over the same link and see the same open
 * flag. _currentGroupIndex selects the group that the per-group members use.
 * _readModifyDataProvider holds whichever provider was loaded last, and saves and comms shutdown
 * go through it. For Actia tachographs the legal and CAN lists are also mirrored into a
 * ReadModifyActiaParameters object on construction, on page change and on save. Shutdown stops
 * K-Line comms through that last provider, clears the open flags and can then dispose the model.
 */
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Serves as both the read/modify model and the paging source: paging is reported through
    /// CurrentPage and the CurrentPageChanged event.
    /// </summary>
    public class ReadModifyModelStub : CommsDisposableObject, IReadModifyModel, IModelPaging
    {
        #region Readmodify Private Attributes
        
        /// <summary>
        /// Provider of whichever group was loaded last, set only by InitActiaParams and
        /// GetReadModifyParams. SaveReadModifyParams, SaveChangedData and
        /// IndexOfLastEditedSubParameter use it with no null check, so one of those loaders must
        /// run first. Only CloseComms and ResetCommsStatus check it for null.
        /// </summary>
        private IReadModifyDataProvider                   _readModifyDataProvider                     ;
        /// <summary>
        /// Page number stored by CurrentPage. It does not move between groups; _currentGroupIndex
        /// does that.
        /// </summary>
        private int                                       _currentPage                                ;
        private readonly     string                       _myCurrentLanguageCultureCode               ; 
        /// <summary>
        /// One comms-state object handed to the multi-group providers and to the Actia parameters,
        /// so an open flag set through one of them is seen by all of them. CloseComms replaces this
        /// field with the object the provider returns.
        /// </summary>
        private              IReadModifyComms             _commsState                 = new ReadModifyComms();
        /// <summary>
        /// Read once from the database in the constructor. Every tacho-specific branch in this
        /// class switches or tests on its TachoId.
        /// </summary>
        private readonly     Programmer.Libraries.DA.Interfaces.DataModels.ITachoType _tachoType         ;
        /// <summary>
        /// Com port requested for this model in the constructor and passed into every provider
        /// built by GetReadModifyParamGroups.
        /// </summary>
        private              Common.Services.Libraries.IFBoardComms.IInterfaceComms   _interfaceComms     ;
        /// <summary>
        /// Groups in the order they were added for the tacho type. That order is also the paging
        /// order and the positions InitActiaParams maps.
        /// </summary>
        private              List<ReadModifyParameterGroup>                           _groups                  ;
        /// <summary>
        /// Cursor into _groups for every current-group member. It starts at 0, and GetNextGroup and
        /// GetPreviousGroup keep it within 0 to Count-1. The public setter stores any value it is
        /// given.
        /// </summary>
        private              int                                                      _currentGroupIndex       ;
        /// <summary>
        /// Passed to the multi-group providers and the Actia parameters; the single-group providers
        /// do not receive it.
        /// </summary>
        private readonly     IKLineFingerprint                                        _fingerprint             ;
        #endregion

        #region ACTIA Parameters - for querying the dongle (should be used to save param changes also - removed from paageRead/Write members)
        /// <summary>
        /// Assigned only when TachoId is Actia. It stays null for every other type, ActiaSmart
        /// included.
        /// </summary>
        public ReadModifyActiaParameters _actiaParameters;
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: _tachoType, _fingerprint and _interfaceComms must be assigned before
        /// GetReadModifyParamGroups runs, because it switches on the type and passes the port and
        /// fingerprint into each provider.
        /// </summary>
        public ReadModifyModelStub(ISettingsDataProvider settingsDataProvider, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
        {
            _tachoType           = tachoDataProvider.GetTachoTypeFromDB() ;
            _fingerprint         = fingerprint                            ;
            _myCurrentLanguageCultureCode     = settingsDataProvider.CurrentLanguageCultureCode;
            _interfaceComms      = CommsAllocationManager.RequestComPort(this);
            // GetReadModifyParamGroups assigns _groups itself; this line stores the same list
            // again.
            _groups              =  GetReadModifyParamGroups();

            //init with any specific services so they can share comms for ACTIA tachos - this will be legal params and can params
            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia)
            {
                // Built after the groups exist so InitActiaParams can fill it. It shares the port,
                // fingerprint and comms state with the group providers.
                _actiaParameters = new ReadModifyActiaParameters(_tachoType, _interfaceComms, fingerprint, _commsState);
                InitActiaParams();
            }
        }

        #endregion

        #region Properties

        public string CurrentLanguageCultureCode
        {
            get { return _myCurrentLanguageCultureCode; }
        }

        public int CurrentPage
        {
            get 
            {   return _currentPage;    }

            set
            {
                _currentPage = value;
                // Raised on every set, even when the value has not changed. For Actia,
                // OnCurrentPageChanged also refreshes the current group and mirrors it.
                OnCurrentPageChanged(new CurrentPageChangedArgs(value));
            }
        }
        public string Parameter { get; set; }

        public int CurrentGroupIndex { get { return _currentGroupIndex; } set { _currentGroupIndex = value; } }

        public List<ReadModifyParameterGroup> Groups { get { return _groups; } set { _groups = value; } }

        /// <summary>
        /// Reads or replaces only the cached list of the current group. When no groups exist
        /// (DtcoDB, EgkGermany, DtcoDF), indexing _groups throws ArgumentOutOfRangeException, and
        /// the same holds for GroupType and GroupTitle.
        /// </summary>
        public List<ReadModify> CalibrationParams
        {
            get { return _groups[_currentGroupIndex].Parameters; }
            set { _groups[_currentGroupIndex].Parameters = value; }
        }

        /// <summary>
        /// Current data provider group data provider
        /// </summary>
        public int IndexOfLastEditedSubParameter { get { return _readModifyDataProvider.IndexOfLastEditedSubParameter; } }

        #endregion

        /// <summary>
        /// ACTIA needs to query dongle and objects must then share for writing so no duplicate queries
        /// </summary>
        private void InitActiaParams()
        {
            // Loads every group from its provider. When the loop ends, _readModifyDataProvider is
            // left pointing at the last group's provider.
            for (int i = 0; i < _groups.Count; i++ )
            {
                _readModifyDataProvider = _groups[i].DataProvider;
                _groups[i].Parameters = _readModifyDataProvider.GetAllReadModifyParameters();
                // Mapping is by position. For Actia the groups are Legal, CAN, then Settings and
                // Service, so indices 0 and 1 are the legal and CAN lists. Index 2 is loaded but
                // not mirrored.
                switch (i)
                {
                    case 0:
                        _actiaParameters.LegalParams = _groups[0].Parameters;
                        break;
                    case 1:
                        _actiaParameters.CANParams = _groups[1].Parameters;
                        break;
                }
            }
        }

        /// <summary>
        /// Method to get the read/modify params
        /// </summary>
        public List<ReadModify> GetReadModifyParams()
        {
            // refreshs params for new sub page every time

            if (Disposing == false)
            {   
                // Reloads on every call so a new sub page sees current values. It also makes this
                // group's provider the one later saves go through. While disposing, the cached
                // list is returned unchanged.
                _readModifyDataProvider = _groups[_currentGroupIndex].DataProvider;

                _groups[_currentGroupIndex].Parameters = _readModifyDataProvider.GetAllReadModifyParameters();
   
            }

            return _groups[_currentGroupIndex].Parameters;
        }
        public List<ReadModify> GetAllReadModifyParams(ReadModifyParameterGroupType rmpgt)
        {
            // Queries the providers afresh rather than reading the cached Parameters, and collects
            // from every group of the requested type. When nothing matches, the result is an empty
            // list, not null.
            List<ReadModify> _retVal = new List<ReadModify>();

            for (int i = 0; i < _groups.Count; i++ )
            {
                if (_groups[i].Type == rmpgt)
                    _retVal.AddRange(_groups[i].DataProvider.GetAllReadModifyParameters());
            }
            return _retVal;
        }
        public ReadModify GetSpecificReadModifyParam(ReadModifyParameterGroupType rmpgt,ReadModifyParameterType rmpt)
        {
            // Returns the first parameter of that type in group order, or null when none matches.
            // Each call queries the providers again.
            List<ReadModify> rmList = GetAllReadModifyParams(rmpgt);

            foreach (ReadModify rp in rmList)
            {
                if (rp.Type == rmpt)
                {
                    return rp;
                }
            }

            return null;
        }

        /// <summary>
        /// Move to the next group of parameters
        /// </summary>
        public bool GetNextGroup()
        {
            // With three groups, successive calls move the index 0 to 1 to 2. A further call
            // returns false and leaves it at 2.
            if (_currentGroupIndex < _groups.Count - 1)
            {
                _currentGroupIndex++;
                return true;
            }
            return false;
        }

        public bool GetPreviousGroup()
        {
            // At 0 it returns false and leaves the index unchanged.
            if (_currentGroupIndex > 0)
            {
                _currentGroupIndex--;
                return true;
            }
            return false;
        }

        public ReadModifyParameterGroupType GroupType
        {
            get { return _groups[_currentGroupIndex].Type; }
        }

        public string GroupTitle
        {
            get{return _groups[_currentGroupIndex].Name; }
        }

        public bool PreviousGroupExists
        {
            get { return (_currentGroupIndex > 0); }
        }

        public bool NextGroupExists
        {
            // With an empty group list this evaluates 0 < -1, which is false.
            get { return (_currentGroupIndex < _groups.Count - 1); }
        }

        private List<ReadModifyParameterGroup> GetReadModifyParamGroups()
        {
            // Writes the field directly. Types that add no group leave the list empty.
            _groups = new List<ReadModifyParameterGroup>();

             // Multi-group types get the port, fingerprint and shared comms state in each
             // provider. Single-group types get only the port, and M1 also gets settings resolved
             // through IoC.
             switch(_tachoType.TachoId)
            {
                                // Standard Checks
                case EnumSupportedTachographModel.EuropeanSmart: // UT5000 PP3 GC6 G_PCU
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpLegalParameters,  WPResources.WPAnnex1BParameters, new  ReadModifyAnnex1BDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpCANParameters, WPResources.WPCANParameters, new ReadModifyCanParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpIlluminationParameters, WPResources.WPIlluminationParameters, new ReadModifyIlluminationParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpOutputParameters, WPResources.WPOutputParameters, new ReadModifyOutputParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpSettingsAndServiceParameters, WPResources.WPSettingsandServiceParameters, new ReadModifySettingsAndServiceParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpRemoteDownloadParameters, WPResources.WPRemoteDownloadParameters, new ReadModifyRemoteDownloadParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpWarrantyParameters, WPResources.WPWarrantyParameters, new ReadModifyWarrantyParamtersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpAdditionalRecordParameters, WPResources.WPAdditionalRecordParameters, new ReadModifyAdditionalRecordParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                case EnumSupportedTachographModel.QUARIREX: // UT4000
                    // No Comms allocation here - UT depends on communication config setting because the UT4000 supports CAN and K-Line comms
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpLegalParameters, WPResources.WPAnnex1BParameters, new  ReadModifyAnnex1BDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpCANParameters, WPResources.WPCANParameters, new ReadModifyCanParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));             
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpIlluminationParameters, WPResources.WPIlluminationParameters, new ReadModifyIlluminationParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpOutputParameters, WPResources.WPOutputParameters, new ReadModifyOutputParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpSettingsAndServiceParameters, WPResources.WPSettingsandServiceParameters, new ReadModifySettingsAndServiceParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpRemoteDownloadParameters, WPResources.WPRemoteDownloadParameters, new ReadModifyRemoteDownloadParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
              
                    break;
                case EnumSupportedTachographModel.Fenmerex: // SE5000
                    // No Comms allocation here - SE5000 depends on communication config setting because the SE5000 supports CAN and K-Line comms

                    ResetCommsStatus();
                    // ResetCommsStatus above runs while _readModifyDataProvider is still null, so
                    // it only clears the shared comms-state flag.
                    _groups.Add(new ReadModifyParameterGroup( ReadModifyParameterGroupType.WpLegalParameters, WPResources.WPTachographSpecificParameters, new ReadModifyAnnex1BDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpCANParameters, WPResources.WPCANParameters, new ReadModifyCanParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpOutputParameters, WPResources.WPOutputParameters, new ReadModifyOutputParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpSettingsAndServiceParameters, WPResources.WPSettingsandServiceParameters, new ReadModifySettingsAndServiceParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpAdditionalRecordParameters, WPResources.WPAdditionalRecordParameters, new ReadModifyAdditionalRecordParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));

                    break;

                case EnumSupportedTachographModel.Actia: // ADR410 G_AC
                // ActiaSmart gets the same three groups as Actia. The Actia-only setup in the
                // constructor and on save and page change tests for Actia alone.
                case EnumSupportedTachographModel.ActiaSmart:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpLegalParameters, WPResources.WPAnnex1BParameters, new  ReadModifyAnnex1BDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpCANParameters, WPResources.WPCANParameters, new ReadModifyCanParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpSettingsAndServiceParameters, WPResources.WPSettingsandServiceParameters, new ReadModifySettingsAndServiceParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    
                    break;

                case EnumSupportedTachographModel.ActiaNorway: // Svin
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpLegalParameters, WPResources.WPTachographSpecificParameters, new ReadModifyAnnex1BDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpCANParameters, WPResources.WPCANParameters, new ReadModifyCanParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpSettingsAndServiceParameters, WPResources.WPSettingsandServiceParameters, new ReadModifySettingsAndServiceParametersDataProviderStub(_tachoType, _interfaceComms, _fingerprint, _commsState)));

                    break;

                case EnumSupportedTachographModel.Sylelia8400:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpTachographSpecificParameters, WPResources.WPTachographSpecificParameters, new ReadModifySre8400DataProviderStub(_tachoType, _interfaceComms)));

                    break;

                case EnumSupportedTachographModel.EuropeanLegacyForBackwardsCompatabilityUseG_DF1: // K1319
                    // No communication setting required for K1319 changed to G_DF1 added to enum should look at restricting comms settings in case ACTIA for comms config setting = SEK_1319_NORWAY_OR_EU - we cant modify SKE
                   
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpTachographSpecificParameters, WPResources.WPTachographSpecificParameters, new ReadModifyK1319DataProvider(_tachoType, _interfaceComms)));
                    
                    break;

                case EnumSupportedTachographModel.EgkNorway:  // G_EGK
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpTachographSpecificParameters, WPResources.WPTachographSpecificParameters, new ReadModifyEgk100DataProviderStub(_tachoType, _interfaceComms)));
                    
                    break;

                case EnumSupportedTachographModel.M1: // M1N1
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WpTachographSpecificParameters, WPResources.WPTachographSpecificParameters, new ReadModifyM1N1DataProviderStub(_interfaceComms, IoC.Get<ISettingsDataProvider>())));
                    break;

                // These three types add no group, so _groups stays empty.
                case EnumSupportedTachographModel.DtcoDB: // Custom
                    break;
                
                case EnumSupportedTachographModel.EgkGermany: // Custom
                    break;
                
                 case EnumSupportedTachographModel.DtcoDF: // Custom
                    break;
            }

            return _groups;
        }

        /// <summary>
        /// Method to Save the read/modify params
        /// </summary>
        public bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // For ACTIA - jump through all of the hoops necessary to save the param changes
            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia)
            {
                // Mirrors the list into the Actia parameters first. The provider save below then
                // runs on whichever provider GetReadModifyParams or InitActiaParams set last.
                SaveActia(readModifyParams);

            }
            // For Actia this is reached only when SaveActia did not throw; its exception skips the
            // provider save.
            return _readModifyDataProvider.SaveReadModifyParams(readModifyParams);

           
        }

        private void SaveActia(List<ReadModify> readModifyParams)
        {
            try
            {
                // Only legal and CAN groups are mirrored. For any other group type, nothing
                // changes.
                switch (_groups[_currentGroupIndex].Type)
                {
                    case ReadModifyParameterGroupType.WpLegalParameters:
                        _actiaParameters.LegalParams = readModifyParams;
                        break;
                    case ReadModifyParameterGroupType.WpCANParameters:
                        _actiaParameters.CANParams = readModifyParams;
                        break;
                }
            }
            catch (SyleliaException se)
            {
                // Logs the inner exception to debug output before the wrapping exception is
                // thrown.
                Debug.WriteLine("ACTIA PARAMS SAVE FAIL:::: " + se.InnerException); 
              
                // A SyleliaException from the ACTIA setters is reported to callers as a plain
                // Exception. Other exception types pass through unchanged.
                throw new Exception("Error saving Actia parameters");
            }
        }

        /// <summary>
        /// Save the changed read/modify params Only.
        /// </summary>
        /// <param name="readModifyParams"></param>
        public void SaveChangedData(List<ReadModify> readModifyParams)
        {
            // A null list is treated as nothing to save, not as an error.
            if (readModifyParams == null)
                return;

            // Writes the whole list, but only when at least one entry is dirty. An empty or
            // all-clean list skips the provider.
            if (readModifyParams.Exists(rm => rm.IsDirty.Equals(true)))
                _readModifyDataProvider.SaveAllReadModifyParameters(readModifyParams);

            // Runs for Actia whether or not any entry was dirty.
            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia)
                _actiaParameters.SaveAllActiaParams();
        }

        #region Expert read/modify

        /// <summary>
        /// The expert PIN is the database's, as in the real model; RDIs go through the current group's provider.
        /// </summary>
        public bool ValidatePIN(string pin)
        {
            // Builds a new provider from the ServerName and DatabaseName app settings on each
            // call, then compares with string ==, which is ordinal and case-sensitive. A null pin
            // matches only a null stored PIN.
            return pin == new RDIWriteDataProvider(ConfigurationManager.AppSettings["ServerName"], ConfigurationManager.AppSettings["DatabaseName"]).ReturnExpertParametersPinNumber();
        }

        public byte[] GetSingleRDI(ushort rdi)
        {
            // Uses the current group's provider with the shared comms state, so the read goes over
            // the same link as that group's parameters.
            return _groups[_currentGroupIndex].DataProvider.GetSingleRDI(_commsState, rdi);
        }

        public void SetSingleRDI(ushort rdi, byte[] value, byte[] oldValue)
        {
            // Writes through the current group's provider with the shared comms state; only the
            // new value is passed on.
            _groups[_currentGroupIndex].DataProvider.SetSingleRDI(_commsState, rdi, value);
        }

        #endregion

        #region MISC METHODS

        public void StopCommsResourcesWithoutDispose()
        {
            Trace.WriteLine("[ReadModifyModelStub][StopCommsResourcesWithoutDispose]");
            // Closes only when the shared flag says comms are open, and leaves the model
            // undisposed so it can be used again.
            if (_commsState.CommsOpen)
            {
                CloseComms();
            }
        }
     
        /// <summary>
        /// Reset the Comms State back to false
        /// </summary>
        public void ResetCommsStatus()
        {
            Trace.WriteLine("[ReadModifyModelStub][ResetCommsStatus]");
            // Clears the model's flag and then the last provider's own CommsState flag, skipping
            // either one when it is null.
            if (_commsState != null)
                _commsState.CommsOpen = false;

            if (_readModifyDataProvider != null)
            {
                if (_readModifyDataProvider.CommsState != null)
                {
                    _readModifyDataProvider.CommsState.CommsOpen = false;
                }

            }

        }

        public void StopCommsResources()
        {
            Trace.WriteLine("[ReadModifyModelStub][StopCommsResources]");
            // Unlike StopCommsResourcesWithoutDispose, this closes even when the open flag is
            // already false, and then disposes the model.
            CloseComms();
            Dispose();
        }

        private void CloseComms()
        {
            Trace.WriteLine("[ReadModifyModelStub][CloseComms]");

            // The provider stop runs only when a provider has been loaded, the tacho uses K-Line,
            // and the type is not M1. The state the provider returns replaces _commsState.
            if (_readModifyDataProvider != null && _readModifyDataProvider.TachoType.KLine && _tachoType.TachoId != EnumSupportedTachographModel.M1)
                _commsState = _readModifyDataProvider.StopCommsResources(_commsState);

            // Runs in every case, so the open flags end up false even when no stop call was made.
            ResetCommsStatus();

            // Logged after ResetCommsStatus, so the flag shown is the one that was just cleared.
            Trace.WriteLine("END CLOSECOMMS : _commsState : " + _commsState.CommsOpen);
        }

        #endregion
        #region Notify Paging Events
        public event EventHandler<CurrentPageChangedArgs> CurrentPageChanged;

        protected virtual void OnCurrentPageChanged(CurrentPageChangedArgs e)
        {
            // Subscribers run before the Actia refresh below. An exception thrown by a handler
            // stops that refresh.
            if (CurrentPageChanged != null)
                CurrentPageChanged(this, e);

            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia)
            {
                // Reloads the current group from its provider and mirrors a legal or CAN list into
                // _actiaParameters, keeping them in step with each page change.
                SaveActia(GetReadModifyParams());
                
            }
            
        }

        #endregion

        #region Dispose Methods
        /// <summary>
        /// Adds nothing to the base class's disposal of managed objects.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Adds nothing to the base class's disposal of unmanaged objects.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
