/*
 * Builds the ordered list of parameter groups for the tachograph model read from the database,
 * pairs each group with a data provider, and lets a caller page through the groups by index.
 * GetReadModifyParams reads the current group's parameters through its provider and remembers that
 * provider, and the save and comms-closing methods then work through the remembered one. For the
 * Actia_DTCO_3283_EU_2007 model, the lists of the first two groups are also copied into a separate
 * ReadModifyActiaParameters holder at construction, on save and on each page change, and
 * SaveChangedData writes them together. The constructor requests a comms port and hands one comms
 * state object to every provider that takes it. StopCommsResources closes comms and then disposes,
 * while StopCommsResourcesWithoutDispose only closes, and only when the state reports open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public partial class ReadModifyModel : CommsDisposableObject, IReadModifyModel, IModelPaging
    {
        #region FIELDS

        /// <summary>
        /// Points at the provider of the group last loaded or paged to, not always the current
        /// group. Save, SaveChangedData and IndexOfLastEditedSubParameter go through it, so each
        /// needs GetReadModifyParams or InitActiaParams to have run first or it is still null.
        /// CloseComms skips it while it is null.
        /// </summary>
        private IReadModifyDataProvider _readModifyDataProvider;
        /// <summary>
        /// Separate from _currentGroupIndex: setting the page does not move the group index.
        /// </summary>
        private int _currentPage;
        private readonly string _myCurrentLanguageCultureCode;
        /// <summary>
        /// Read once from the database in the constructor; its TachoId chooses the group list and
        /// turns on the Actia mirroring.
        /// </summary>
        private readonly ITachoType _tachoType;
        /// <summary>
        /// Port handed out by CommsAllocationManager for this model; every provider built in
        /// GetReadModifyParamGroups receives it, so it must be set before that method runs.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// Built once by the constructor, and the list order is the paging order. It is empty when
        /// the TachoId matches no case, and then every member that indexes it with
        /// _currentGroupIndex throws ArgumentOutOfRangeException.
        /// </summary>
        private List<ReadModifyParameterGroup> _groups;
        /// <summary>
        /// Zero-based position in _groups; GetNextGroup and GetPreviousGroup keep it between 0 and
        /// Count - 1 whenever the list is non-empty.
        /// </summary>
        private int _currentGroupIndex = 0;
        /// <summary>
        /// Passed to the providers that take it; the single-group providers for Mitac_OSCAR, K1339,
        /// Egk100 and M1N1 do not receive it.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor body builds
        /// the groups and passes this same object to each provider that takes one. CloseComms may
        /// swap it for the object the provider returns.
        /// </summary>
        private IReadModifyComms _commsState = new ReadModifyComms();
        /// <summary>
        /// Created only for Actia_DTCO_3283_EU_2007 and null for every other model, which is why
        /// each use sits behind the same TachoId check.
        /// </summary>
        public ReadModifyActiaParameters _actiaParameters;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Order of steps matters: tacho type, fingerprint and comms port must be set before
        /// GetReadModifyParamGroups, since the provider constructors receive them, and the groups
        /// must exist before InitActiaParams reads them.
        /// </summary>
        public ReadModifyModel(ISettingsDataProvider settingsDataProvider, ITachoDataProvider tachoDataProvider,
            IKLineFingerprint fingerprint)
        {
            _tachoType = tachoDataProvider.GetTachoTypeFromDB();
            _fingerprint = fingerprint;

            _myCurrentLanguageCultureCode = settingsDataProvider.CurrentLanguageCultureCode;

            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            // GetReadModifyParamGroups already assigns _groups itself; this line stores the same
            // list again.
            _groups = GetReadModifyParamGroups();

            // Only the 2007 Actia model gets the mirror; Actia_DTCO_3283_v2_EU shares its group
            // list but skips this.
            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia_DTCO_3283_EU_2007)
            {
                // The Actia holder receives the same port, fingerprint and comms state object as
                // the providers.
                _actiaParameters = new ReadModifyActiaParameters(_tachoType, _interfaceComms, fingerprint, _commsState);
                // Calls GetAllReadModifyParameters on all three Actia groups during construction,
                // not only on the first.
                InitActiaParams();
            }

        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Captured once at construction, so a later change to the settings is not seen here.
        /// </summary>
        public string CurrentLanguageCultureCode
        {
            get { return _myCurrentLanguageCultureCode; }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            // Raises CurrentPageChanged on every set, even when the value is unchanged. For the
            // Actia 2007 model that also rereads the current group; see OnCurrentPageChanged.
            set
            {
                _currentPage = value;
                OnCurrentPageChanged(new CurrentPageChangedArgs(value));
            }
        }
        public string Parameter { get; set; }

        /// <summary>
        /// After construction for the Actia 2007 model this reflects the last group InitActiaParams
        /// loaded, SettingsandServicesParameters, until GetReadModifyParams runs.
        /// </summary>
        public int IndexOfLastEditedSubParameter
        {
            get { return _readModifyDataProvider.IndexOfLastEditedSubParameter; }
        }

        /// <summary>
        /// Unlike GetReadModifyParams, loads every group in turn and stores each list on its group.
        /// For Actia the loop runs i = 0, 1, 2: index 0 (Annex1B) goes to LegalParams, index 1
        /// (CanBusParameters) goes to CANParams, and index 2 is loaded but not mirrored. The switch
        /// works by position, so reordering the Actia case in GetReadModifyParamGroups would change
        /// what is mirrored. It leaves _readModifyDataProvider on the last group.
        /// </summary>
        private void InitActiaParams()
        {
            for (int i = 0; i < _groups.Count; i++)
            {
                _readModifyDataProvider = _groups[i].DataProvider;
                _groups[i].Parameters = _readModifyDataProvider.GetAllReadModifyParameters();
                switch (i)
                {
                    // Positions 0 and 1 match the first two groups the Actia case adds; SaveActia
                    // picks the same lists by group type instead.
                    case 0 : { _actiaParameters.LegalParams = _groups[0].Parameters; break; }
                    case 1 : { _actiaParameters.CANParams = _groups[1].Parameters; break; }
                }
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Rereads the current group from its provider, replaces the group's cached list, and makes
        /// that provider the one that Save and SaveChangedData use. While the base class reports
        /// Disposing, no read happens and the list stored by an earlier call is returned as is.
        /// </summary>
        public List<ReadModify> GetReadModifyParams()
        {
            if (!Disposing)
            {
                _readModifyDataProvider = _groups[_currentGroupIndex].DataProvider;
                _groups[_currentGroupIndex].Parameters = _readModifyDataProvider.GetAllReadModifyParameters();
            }
            return _groups[_currentGroupIndex].Parameters;
        }

        /// <summary>
        /// Reads fresh data from every group whose Type matches, without touching the groups'
        /// cached lists, _currentGroupIndex or _readModifyDataProvider. In each model's list a type
        /// appears at most once, so at most one provider is read; no match gives an empty list, not
        /// null.
        /// </summary>
        public List<ReadModify> GetAllReadModifyParams(ReadModifyParameterGroupType rmpgt)
        {
            var rms = new List<ReadModify>();

            for (var i = 0; i < _groups.Count; i++)
            {
                if (_groups[i].Type == rmpgt)
                    rms.AddRange(_groups[i].DataProvider.GetAllReadModifyParameters());
            }

            return rms;
        }

        /// <summary>
        /// Each call does a full read of the matching group through GetAllReadModifyParams. It then
        /// returns the first parameter whose Type equals rmpt, or null when the group is absent or
        /// holds no such parameter.
        /// </summary>
        public ReadModify GetSpecificReadModifyParam(ReadModifyParameterGroupType rmpgt, ReadModifyParameterType rmpt)
        {
            var rms = GetAllReadModifyParams(rmpgt);

            foreach (var rm in rms)
            {
                if (rm.Type == rmpt)
                {
                    return rm;
                }
            }

            return null;
        }

        /// <summary>
        /// Only moves the index; the caller must call GetReadModifyParams to load the new group.
        /// With three groups and the index at 2, it returns false and leaves the index at 2.
        /// </summary>
        public bool GetNextGroup()
        {
            if (_currentGroupIndex < _groups.Count - 1)
            {
                _currentGroupIndex++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// At index 0 it returns false and leaves the index unchanged; like GetNextGroup it loads
        /// nothing.
        /// </summary>
        public bool GetPreviousGroup()
        {
            if (_currentGroupIndex > 0)
            {
                _currentGroupIndex--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the group at _currentGroupIndex; the same index drives GroupTitle and the two
        /// Exists properties below.
        /// </summary>
        public ReadModifyParameterGroupType GroupType
        {
            get { return _groups[_currentGroupIndex].Type; }
        }

        public string GroupTitle
        {
            get { return _groups[_currentGroupIndex].Name; }
        }

        /// <summary>
        /// Uses the same guards as GetPreviousGroup and GetNextGroup, so true here means the
        /// matching call will move the index.
        /// </summary>
        public bool PreviousGroupExists
        {
            get { return _currentGroupIndex > 0; }
        }

        public bool NextGroupExists
        {
            get { return _currentGroupIndex < _groups.Count - 1; }
        }

        /// <summary>
        /// Replaces _groups with a fresh list and also returns it. Each case adds groups in the
        /// order they are paged through, and a TachoId with no case gives an empty list. Most
        /// providers share _tachoType, _interfaceComms, _fingerprint and _commsState, so those
        /// fields must be set before this runs.
        /// </summary>
        private List<ReadModifyParameterGroup> GetReadModifyParamGroups()
        {
            _groups = new List<ReadModifyParameterGroup>();

            switch (_tachoType.TachoId)
            {
                case EnumSupportedTachographModel.MkIIIb:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1BParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.IlluminationParameters,
                        WPResources.WPIlluminationParameters,
                            new ReadModifyIlluminationParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.OutputParameters,
                        WPResources.WPOutputParameters,
                            new ReadModifyOutputParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.RemoteDownloadParameters,
                        WPResources.WPRemoteDownloadParameters,
                            new ReadModifyRemoteDownloadParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WarrantyParamters,
                        WPResources.WPWarrantyParameters,
                            new ReadModifyWarrantyParamtersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.AdditionalRecordParameters,
                        WPResources.WPAdditionalRecordParameters,
                            new ReadModifyAdditionalRecordParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                case EnumSupportedTachographModel.MkIII_DST:
                    // The Annex1B type and provider are kept but shown under the Annex 1C title.
                    // QUARIREX v3 and SmartTacho do the same.
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1CParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSeal,
                        WPResources.WPTachoSealParameters,
                            new ReadModifyTachoSealParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.IlluminationParameters,
                        WPResources.WPIlluminationParameters,
                            new ReadModifyIlluminationParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.OutputParameters,
                        WPResources.WPOutputParameters,
                            new ReadModifyOutputParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.GNSSParameters,
                        WPResources.WPGNSSParameters,
                            new ReadModifyGNSSParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.RemoteDownloadParameters,
                        WPResources.WPRemoteDownloadParameters,
                            new ReadModifyRemoteDownloadParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.WarrantyParamters,
                        WPResources.WPWarrantyParameters,
                            new ReadModifyWarrantyParamtersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.AdditionalRecordParameters,
                        WPResources.WPAdditionalRecordParameters,
                            new ReadModifyAdditionalRecordParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;
                case EnumSupportedTachographModel.MkIII_DST_V3:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1BParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.IlluminationParameters,
                        WPResources.WPIlluminationParameters,
                            new ReadModifyIlluminationParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.OutputParameters,
                        WPResources.WPOutputParameters,
                            new ReadModifyOutputParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.RemoteDownloadParameters,
                        WPResources.WPRemoteDownloadParameters,
                            new ReadModifyRemoteDownloadParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                // K1319 and Eros_SE5000 share one group list.
                case EnumSupportedTachographModel.K1319:
                case EnumSupportedTachographModel.Eros_SE5000:
                    // Runs before any group is added. During construction _readModifyDataProvider
                    // is still null, so only the shared _commsState is marked closed.
                    ResetCommsStatus();

                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.OutputParameters,
                        WPResources.WPOutputParameters,
                            new ReadModifyOutputParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.AdditionalRecordParameters,
                        WPResources.WPAdditionalRecordParameters,
                            new ReadModifyAdditionalRecordParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                // Both Actia models get the same three groups, Annex1B, CanBusParameters and
                // SettingsandServicesParameters, in that order, which InitActiaParams relies on by
                // position.
                case EnumSupportedTachographModel.Actia_DTCO_3283_v2_EU:
                case EnumSupportedTachographModel.Actia_DTCO_3283_EU_2007:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1BParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;
                // Same titles and leading types as the SmartTacho list below, but only four
                // groups.
                case EnumSupportedTachographModel.QUARIREX_DTCO_3283_v3_EU:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1CParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSeal,
                        WPResources.WPTachoSealParameters,
                            new ReadModifyTachoSealParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                case EnumSupportedTachographModel.SiemensQUARIREX_DTCO_3283_SmartTacho:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPAnnex1CParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSeal,
                        WPResources.WPTachoSealParameters,
                            new ReadModifyTachoSealParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.IlluminationParameters,
                        WPResources.WPIlluminationParameters,
                            new ReadModifyIlluminationParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.OutputParameters,
                        WPResources.WPOutputParameters,
                            new ReadModifyOutputParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.GNSSParameters,
                        WPResources.WPGNSSParameters,
                            new ReadModifyGNSSParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.RemoteDownloadParameters,
                        WPResources.WPRemoteDownloadParameters,
                            new ReadModifyRemoteDownloadParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                // Uses the tacho-specific title for its Annex1B group, like K1319 and Eros_SE5000.
                case EnumSupportedTachographModel.QUARIREX_DTCO_3283_v2_EU:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.Annex1B,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifyAnnex1BDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.CanBusParameters,
                        WPResources.WPCANParameters,
                            new ReadModifyCanParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.SettingsandServicesParameters,
                        WPResources.WPSettingsandServiceParameters,
                            new ReadModifySettingsAndServiceParametersDataProvider(_tachoType, _interfaceComms, _fingerprint, _commsState)));
                    break;

                // These four models each get one TachoSpecificParameter group. Its provider is
                // built from the tacho type and comms port only, without the fingerprint or the
                // shared comms state.
                case EnumSupportedTachographModel.Mitac_OSCAR:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSpecificParameter,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifySre8400DataProvider(_tachoType, _interfaceComms)));
                    break;
                case EnumSupportedTachographModel.K1339:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSpecificParameter,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifyK1319DataProvider(_tachoType, _interfaceComms)));
                    break;
                case EnumSupportedTachographModel.Egk100:
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSpecificParameter,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifyEgk100DataProvider(_tachoType, _interfaceComms)));
                    break;
                case EnumSupportedTachographModel.M1N1:
                    // M1N1 is the one provider that takes no tacho type; its settings provider is
                    // resolved from the IoC container rather than taken from the one passed to the
                    // constructor.
                    _groups.Add(new ReadModifyParameterGroup(ReadModifyParameterGroupType.TachoSpecificParameter,
                        WPResources.WPTachographSpecificParameters,
                            new ReadModifyM1N1DataProvider(_interfaceComms, IoC.Get<ISettingsDataProvider>())));
                    break;
            }

            return _groups;
        }

        /// <summary>
        /// Writes through the provider last loaded, so GetReadModifyParams must have run for the
        /// group being shown since the last paging. For the Actia 2007 model the list is mirrored
        /// first, and the provider's result is returned either way.
        /// </summary>
        public bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia_DTCO_3283_EU_2007)
            {
                SaveActia(readModifyParams);
            }

            return _readModifyDataProvider.SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Picks the Actia list by the current group's Type; other types, such as
        /// SettingsandServicesParameters, are ignored. The list reference itself is stored, so
        /// later edits to that list also show in the mirror.
        /// </summary>
        private void SaveActia(List<ReadModify> readModifyParams)
        {
            switch (_groups[_currentGroupIndex].Type)
            {
                case ReadModifyParameterGroupType.Annex1B: { _actiaParameters.LegalParams = readModifyParams; break; }
                case ReadModifyParameterGroupType.CanBusParameters: { _actiaParameters.CANParams = readModifyParams; break; }
            }
        }

        /// <summary>
        /// A null list returns before anything else, including the Actia save. The provider write
        /// only happens when at least one parameter has IsDirty set; for example, five parameters
        /// with none dirty skip it. For the Actia 2007 model SaveAllActiaParams then runs whether
        /// or not anything was dirty.
        /// </summary>
        public void SaveChangedData(List<ReadModify> readModifyParams)
        {
            if (readModifyParams == null) return; 
            
            //Saves all changed readModifyParams
            if (readModifyParams.Exists(rm => rm.IsDirty.Equals(true)))
                _readModifyDataProvider.SaveAllReadModifyParameters(readModifyParams);

            if(_tachoType.TachoId == EnumSupportedTachographModel.Actia_DTCO_3283_EU_2007)
                _actiaParameters.SaveAllActiaParams();
        }

        /// <summary>
        /// Closes only when the shared state reports open, and does not call Dispose, unlike
        /// StopCommsResources.
        /// </summary>
        public void StopCommsResourcesWithoutDispose()
        {
            Trace.WriteLine("[ReadModifyModel][StopCommsResourcesWithoutDispose]");
            if (_commsState.CommsOpen)
            {
                CloseComms();
            }
        }

        /// <summary>
        /// Marks closed both the model's state and the state held by the last loaded provider,
        /// without sending any stop sequence. Each is null-checked, so this can run during
        /// construction before any provider has been loaded.
        /// </summary>
        public void ResetCommsStatus()
        {
            Trace.WriteLine("[ReadModifyModel][ResetCommsStatus]");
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

        /// <summary>
        /// Closes without checking CommsOpen first, then disposes through the base class.
        /// </summary>
        public void StopCommsResources()
        {
            Trace.WriteLine("[ReadModifyModel][StopCommsResources]");
            CloseComms();
            Dispose();
        }

        /// <summary>
        /// Only K-line models get a stop sequence, and M1N1 is always left out. The provider may
        /// return a new state object, which replaces the shared one here. The reset afterwards
        /// marks both states closed whatever the stop did. Before any provider has been loaded
        /// only the reset is done.
        /// </summary>
        private void CloseComms()
        {
            Trace.WriteLine("[ReadModifyModel][CloseComms]");
            if (_readModifyDataProvider != null && _readModifyDataProvider.TachoType.KLine && _tachoType.TachoId != EnumSupportedTachographModel.M1N1)
                _commsState = _readModifyDataProvider.StopCommsResources(_commsState);

            ResetCommsStatus();
            // Logged after ResetCommsStatus, so it shows the closed value set there.
            Trace.WriteLine("END CLOSECOMMS : _commsState : " + _commsState.CommsOpen);
        }

        public event EventHandler<CurrentPageChangedArgs> CurrentPageChanged;

        /// <summary>
        /// Subscribers are notified before the Actia reload, so they still see the previous Actia
        /// mirror. For the Actia 2007 model, each page change rereads the current group through
        /// GetReadModifyParams, which also moves _readModifyDataProvider to that group, and mirrors
        /// the result.
        /// </summary>
        protected virtual void OnCurrentPageChanged(CurrentPageChangedArgs e)
        {
            if (CurrentPageChanged != null)
                CurrentPageChanged(this, e);

            if (_tachoType.TachoId == EnumSupportedTachographModel.Actia_DTCO_3283_EU_2007)
            {
                SaveActia(GetReadModifyParams());
            }
        }

        /// <summary>
        /// Only defers to the base class; comms closing is done by StopCommsResources before it
        /// calls Dispose.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion METHODS

    }
}
