using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{

    /// <summary>
    /// Read modify Model for SmartWizard
    /// </summary>
    public class OEMPartNumberModel : IOEMPartNumberModel
    {

        #region Private variables

        private IOEMPartNumberDataProvider _oemPartNumberDataProvider;
        private int _currentPage;

        private readonly string _myCurrentLanguageCultureCode;

        #endregion


        #region Private variables

        private readonly IInterfaceComms _interfaceComms;
        private IOEMPartNumberComms _commsState = new OEMPartNumberComms();
        private List<OEMPartNumberParameterGroup> _groups;
        private int _currentGroupIndex = 0;

        #endregion

        #region Constructor

        public OEMPartNumberModel(ISettingsDataProvider settingsDataProvider, IKLineFingerprint fingerprint, IVerifyTachoDataProvider verifyTachoProvider)
        {
            _fingerprint = fingerprint;
            _myCurrentLanguageCultureCode = settingsDataProvider.CurrentLanguageCultureCode;
            _verifyTachoProvider = verifyTachoProvider;
            _interfaceComms = IoC.Get<IInterfaceComms>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get the current language culture code
        /// </summary>
        public string CurrentLanguageCultureCode => _myCurrentLanguageCultureCode;

        /// <summary>
        /// Management of the current page
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnCurrentPageChanged(new CurrentPageChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Parameter being edited by the current or last page e.g. "VIN"
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Manage the index of the last edited or viewed sub-parameter.
        /// </summary>
        public int IndexOfLastEditedSubParameter => this._oemPartNumberDataProvider.IndexOfLastEditedSubParameter;

        /// <summary>
        /// Reference to the tacho-graph Information type for this processing
        /// </summary>
        public ITachographInformation CurrentTacho
        {
            get => _tachoType;
            set => _tachoType = value;
        }

        #endregion

        /// <summary>
        /// Retrieves the readModify parameters from the specified dataprovider
        /// </summary>
        /// <returns></returns>
        public List<ReadModify> GetReadModifyParams()
        {
            // Points the model at the current group's data provider, so later saves and
            // IndexOfLastEditedSubParameter act on this group. PopulateParameterGroups must have
            // run first, or _groups is null.
            _oemPartNumberDataProvider = _groups[_currentGroupIndex].DataProvider;

            // The fetched list is kept on the group, so each call replaces the parameters held for
            // that group.
            _groups[_currentGroupIndex].Parameters = _oemPartNumberDataProvider.GetAllReadModifyParameters();

            return _groups[_currentGroupIndex].Parameters;
        }

        /// <summary>
        /// Retrieves all of the read modify parameters from all dataproviders for the specified ReadModify Parameter Group Type
        /// </summary>
        /// <param name="rmpgt"></param>
        /// <returns></returns>
        public List<ReadModify> GetAllReadModifyParams(ReadModifyParameterGroupType rmpgt)
        {
            var parameters = new List<ReadModify>();

            // Only groups of the requested type are read, and a fresh read goes to each provider
            // every time. Nothing is cached and _currentGroupIndex does not move.
            for (var i = 0; i < _groups.Count; i++)
            {
                if (_groups[i].Type == rmpgt)
                    parameters.AddRange(_groups[i].DataProvider.GetAllReadModifyParameters());
            }

            return parameters;
        }

        /// <summary>
        /// Returns a Specific Read Modify parameter with the specific Type
        /// </summary>
        /// <param name="rmpgt"></param>
        /// <param name="rmpt"></param>
        /// <returns>A specific readmodify param</returns>
        public ReadModify GetSpecificReadModifyParam(ReadModifyParameterGroupType rmpgt, ReadModifyParameterType rmpt)
        {
            // Reads every group of the type on each call. The first match in group order wins, and
            // null means no group holds that parameter type.
            var readModifyParams = GetAllReadModifyParams(rmpgt);                

            foreach (var param in readModifyParams)
                if (param.Type == rmpt)
                    return param;

            return null;
        }

        /// <summary>
        /// Iterates to the next group
        /// </summary>
        /// <returns></returns>
        public bool GetNextGroup()
        {
            // Stops at the last group and returns false without moving. With an empty group list
            // it also returns false.
            if (_currentGroupIndex < _groups.Count - 1)
            {
                _currentGroupIndex++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decrements the group index
        /// </summary>
        /// <returns></returns>
        public bool GetPreviousGroup()
        {
            // Never goes below zero; at the first group it returns false and the index stays the
            // same.
            if (_currentGroupIndex > 0)
            {
                _currentGroupIndex--;
                return true;
            }

            return false;
        }

        #region Public Qualifiers

        /// <summary>
        /// Get the group type
        /// </summary>
        public ReadModifyParameterGroupType GroupType => _groups[_currentGroupIndex].Type;

        /// <summary>
        /// what is the title of the current group?
        /// </summary>
        public string GroupTitle => _groups[_currentGroupIndex].Name;

        /// <summary>
        /// Is there a previous group?
        /// </summary>
        public bool PreviousGroupExists => _currentGroupIndex > 0;

        /// <summary>
        /// Is there a next group?
        /// </summary>
        public bool NextGroupExists => _currentGroupIndex < _groups.Count - 1;

        #endregion

        /// <summary>
        /// Populates the parameter groups list if not already populated
        /// </summary>
        public void PopulateParameterGroups()
        {
            // Rebuilds the list on every call. _currentGroupIndex is not reset, so a new list
            // shorter than the old index makes GroupType and GroupTitle index out of range.
            _groups = GetReadModifyParamGroups();
        }

        #region Private Methods

        /// <summary>
        /// Gets the read modify data
        /// </summary>
        /// <returns></returns>
        private List<OEMPartNumberParameterGroup> GetReadModifyParamGroups()
        {
            _groups = new List<OEMPartNumberParameterGroup>();
            // CurrentTacho must be set before this runs. Only Fenmerex, SE5000Connekt and
            // SE5000Smart2 get a group; every other model leaves the list empty, and GroupType and
            // GroupTitle then throw.
            switch (_tachoType.TachoId)
            {
                case EnumSupportedTachographModel.Fenmerex:

                    // All providers share _commsState and _interfaceComms, so a comms open or
                    // close by one is seen by the model.
                    _groups.Add(new OEMPartNumberParameterGroup(ReadModifyParameterGroupType.DigitalTachograph, Resources.Properties.WPResources.TACHOINFORMATION, new OEMPartNumberDataProvider(_interfaceComms, _tachoType, _fingerprint, _commsState, _verifyTachoProvider)));
                    break;
                case EnumSupportedTachographModel.SE5000Connekt:
                case EnumSupportedTachographModel.SE5000Smart2:

                    _groups.Add(new OEMPartNumberParameterGroup(ReadModifyParameterGroupType.DigitalTachograph, Resources.Properties.WPResources.TACHOINFORMATION, new OEMPartNumberDataProvider(_interfaceComms, _tachoType, _fingerprint, _commsState, _verifyTachoProvider)));
                    break;
                case EnumSupportedTachographModel.QuarirexDigitalKline:
                  
                    break;
                case EnumSupportedTachographModel.QuarirexDigitalStandKline:
                case EnumSupportedTachographModel.LG2ECAN:
                
                    break;
                case EnumSupportedTachographModel.Siemens2020:

                    break;
                case EnumSupportedTachographModel.Siemens2400:

                    break;
                case EnumSupportedTachographModel.Siemens1380:

                    break;
                case EnumSupportedTachographModel.QuarirexAnalogue:

                    break;
                case EnumSupportedTachographModel.SE5000CAN1381:

                    break;
                case EnumSupportedTachographModel.STCAN:

                    break;
                case EnumSupportedTachographModel.Fenmerex240FD:

                    break;
    
                default:
                    break;
            }

            return _groups;
        }

        /// <summary>
        /// Saves the read modify params
        /// </summary>
        /// <returns></returns>
        public bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Goes to the provider of the group last passed to GetReadModifyParams. It throws if
            // that method has not run.
            return _oemPartNumberDataProvider.SaveReadModifyParams(readModifyParams);
            
        }
        /// <summary>
        /// Saves all changed data
        /// </summary>
        public void SaveChangedData(List<ReadModify> readModifyParams)
        {
            if (readModifyParams == null)
                return;

            // Writes only if at least one parameter is dirty, but then hands the whole list to the
            // provider.
            if (readModifyParams.Exists(rm => rm.IsDirty.Equals(true)))
                _oemPartNumberDataProvider.SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// This is a method to stop comms at end of session without closing the comms (for example, when completed a sequence then a new one is started in the same session without going back to module selection screen)
        /// </summary>
        public void StopCommsResourcesWithoutDispose()
        {

            Trace.WriteLine("[ReadModifyModel][StopCommsResourcesWithoutDispose]");


            // Closes only when the shared comms state says the link is open, so a second call does
            // nothing.
            if (this._commsState.CommsOpen) {
                this.CloseComms();
             
            }
        }

        /// <summary>
        /// reset comms state
        /// </summary>
        public void ResetCommsStatus() {

            Trace.WriteLine("[ReadModifyModel][ResetCommsStatus]");

            //make sure flags are set to reflect false comms open
            if(_commsState != null)
               _commsState.CommsOpen = false;
            if (_oemPartNumberDataProvider != null) {
                if (_oemPartNumberDataProvider.CommsState != null) { 
                    _oemPartNumberDataProvider.CommsState.CommsOpen = false;
                }
            }
        }

        /// <summary>
        /// This method stops and disposes of comms resources
        /// </summary>
        public void StopCommsResources()
        {
            Trace.WriteLine("[ReadModifyModel][StopCommsResources]");

            // Unlike StopCommsResourcesWithoutDispose, this closes without checking CommsOpen
            // first.
            this.CloseComms();

        }


        /// <summary>
        /// this method closes the comms
        /// </summary>
        private void CloseComms()
        {
            Trace.WriteLine("[ReadModifyModel][CloseComms]");
            // The provider stops comms only for K-Line tachographs other than Siemens1380. In
            // every case the flags are cleared afterwards. With no _oemPartNumberDataProvider set,
            // only the flags are cleared.
            if (this._oemPartNumberDataProvider != null && this._oemPartNumberDataProvider.TachoType.KLine && !(this._tachoType.TachoId == EnumSupportedTachographModel.Siemens1380))
             _commsState = this._oemPartNumberDataProvider.StopCommsResources(_commsState);

            this.ResetCommsStatus();
            
            
            Trace.WriteLine("END CLOSECOMMS : " + "_commsState" + " : " + _commsState.CommsOpen);
            
        }



         /// <summary>
        /// Notification that pages are to change
        /// </summary>
        public event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;

        /// <summary>
        /// Indicates that the current page has changed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCurrentPageChanged(CurrentPageChangedEventArgs e)
        {
            CurrentPageChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Fingerprint information
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;


        private readonly IVerifyTachoDataProvider _verifyTachoProvider;

        private ITachographInformation _tachoType;

        #endregion

    }

}
