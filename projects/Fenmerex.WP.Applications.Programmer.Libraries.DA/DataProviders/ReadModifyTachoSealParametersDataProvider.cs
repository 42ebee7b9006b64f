/*
 * Reads a tachograph's seal records over K-Line and writes an edited seal back. The constructor
 * turns the tacho id into a model value and builds parameter mappings and a value-list helper.
 * GetAllReadModifyParameters opens comms if needed and fetches the raw seal bytes for three
 * models. It keeps them in _tachoSealParamTachoData and decodes each complete 11-byte record into
 * a ReadModify. Saving finds the first dirty parameter, prefixes its value with the hex
 * equipment-type id, and hands it to FormatTachoSeals together with that stored buffer. The buffer
 * is set only by GetAllReadModifyParameters, so a save relies on an earlier read.
 */
using Kline.Parameters.Additional.ValueLists;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.Utils;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;

    using ParameterMappings = Kline.Parameters.Additional.ValueLists.ParameterMappings;

    /// <summary>
    /// The ReadModifyTachoSealParametersDataProvider data provider allows the software to read and modify the
    /// seal numbers of the tacho.
    /// </summary>
    public class ReadModifyTachoSealParametersDataProvider : ReadModifyBaseDataProvider
    {   
        #region Constraints
        /// <summary>
        /// The fingerprint
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        #endregion

        #region Supporting Fields
        
        /// <summary>
        /// Model value parsed from the tacho id's name; used to build the parameter mappings.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        private ReadModifyValueListHelper _ValListHelper;
        private ParameterMappings _params;
        #endregion

        #region Privately Manged Fields
        /// <summary>
        /// Raw seal bytes from the last read, laid out as 11-byte records with the equipment type
        /// in each record's first byte. It is passed by ref to the writer, which may replace it.
        /// GetSealsNumbers can also change bytes in it while decoding.
        /// </summary>
        private byte[] _tachoSealParamTachoData;

        #endregion

        #region Reserved
        /// <summary>
        /// Buffer used to store generated display list
        /// </summary>
        private List<ReadModify> _paramsDisplayData;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialises a new instance of the <see cref="ReadModifyTachoSealParametersDataProvider"/> class. 
        /// </summary>
        /// <param name="tachoType">Tachograph type</param>
        /// <param name="interfaceComms">Provides access to the ifboard comms to refactor base data provider</param>
        /// <param name="fingerprint">Provides access to the K line fingerprint of the tacho</param>
        /// <param name="commsState">Tracks the comms state</param>
        public ReadModifyTachoSealParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            this._fingerprint = fingerprint;

            this.CommsState = commsState;
            
            // Enum.Parse matches the id's name case-insensitively and throws ArgumentException if
            // no member of EnumSupportedTachographModel has that name.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The cast throws InvalidCastException if tachoType does not also implement
            // ITachoTypeExt.
            _params = new ParameterMappings(_enumTacho,((ITachoTypeExt)tachoType).Version);
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns all the the settable digital read modify parameter
        /// </summary>
        /// <returns>A list of read modify parameters</returns>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // After a fresh read, no sub-parameter counts as last edited.
            IndexOfLastEditedSubParameter = -1;

            var _tachoSealParam = new FormatDisplayTachoSealParameters();

            // Each call builds a new list, and the same list object is returned, so results from
            // earlier reads are not carried over.
            this._paramsDisplayData = new List<ReadModify>();

            try
            {
                //Open comms if closed
                if (!this.CommsState.CommsOpen)
                {
                    // The open status goes into the shared CommsState so later calls skip
                    // reopening. A failed open leaves it false, but the read below is still
                    // attempted.
                    var result = this.OpenComms();
                    this.CommsState.CommsOpen = result.status;
                }

                
                switch (this.TachoType.TachoId)
                {
                    // The generic Tachograph model has no seal support and returns an empty list.
                    case EnumSupportedTachographModel.Tachograph:                        
                        break;
                    
                    case EnumSupportedTachographModel.QUARIREX1C:
                     case EnumSupportedTachographModel.QUARIREX2A:
                     case EnumSupportedTachographModel.DTCO1381v9:
                            // Item1 holds the raw seal bytes; Item2 is the response checked below
                            // to see whether the tacho supports the parameter.
                            var ret1 = _tachoSealParam.FormatSealsNumbers(this.InterfaceComms, this.TachoType.TachoId);
                            _tachoSealParamTachoData = ret1.Item1;
                            
                            // When the parameter is unsupported, the raw bytes are still stored
                            // but no seals are added, so an empty list is returned.
                            if(KLineMessageRoutines.CheckForParameterSupported(ret1.Item2))
                            {
                                var returnResult = this.GetSealsNumbers(this._tachoSealParamTachoData, this.TachoType.TachoId);
                              // The decoded array always has five slots, and unused slots stay
                              // null. For example, 22 raw bytes give two seals and three skipped
                              // nulls.
                              for (int i = 0; i < returnResult.Length; i++)
                              {
                                  if (returnResult[i] != null)
                                  {
                                      _paramsDisplayData.Add(returnResult[i]);
                                  }
                              }
                            }
                        break;
                }

               
              return _paramsDisplayData;
                
            }
            catch (Exception e)
            {
                // Every failure is rewrapped as a communication failure that keeps only the
                // original message text. This includes the SyleliaException GetSealsNumbers throws
                // for an unsupported model.
                throw new SyleliaCommunicationException("kLine parameter not read", EnumErrorCode.AppSpecCommunicationFailure,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = this.TachoType.TachoId,
                        SupportingData = "Original Exception message = " + e.Message
                    });
            }
        }

        /// <summary>
        /// Return a single read modify parameter
        /// </summary>
        /// <param name="parameterType">The read modify parameter to return</param>
        /// <returns>The requested parameter</returns>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            var readParam = new FormatDisplayAdditionalRecordParameters();

            ReadModify returnResult = null;
            try
            {
                //Open comms if closed
                if (!this.CommsState.CommsOpen)
                {
                    var result = this.OpenComms();
                    this.CommsState.CommsOpen = result.status;
                }

                switch (parameterType)
                {
                }

            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(
                    "General Exception",
                    e.InnerException);
            }
            return returnResult;
        }
        #endregion

        #region Protected Methods

        private bool UpdateDigitalReadModifyParameter(string value, int editedSealIndex)
        {
            var updateParam = new Kline.Parameters.Additional.FormatSendTachoSealParameters();
            
            try
            {
                bool returnResult = false;

                 // Sends the prepared hex string, the record index and the stored raw buffer by
                 // ref with the constant 0x6E, and returns the writer's success flag unchanged.
                 returnResult = updateParam.FormatTachoSeals(this.InterfaceComms,this.TachoType.TachoId,ref _tachoSealParamTachoData, editedSealIndex,value, 0x6E);
                 return returnResult;
              
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrown as is so callers can still catch the communication type; any other
                // exception is replaced by a generic one.
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(
                    "General Exception",
                    e.InnerException);
            }
        }

        #endregion

        #region SaveReadmodifyParams

        /// <summary>
        /// Opens the saving session with the fingerprint first, then saves a single edited seal.
        /// readModifyParams[0] throws ArgumentOutOfRangeException on an empty list, and a null list
        /// throws before that.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool returnResult = true;

             //open comms session
             this.InitialiseCommsForSaving(this.CommsState, this._fingerprint);

            ReadModifyParameterType errorparam = readModifyParams[0].Type;

            EnumReadModifyDataProviderSaveSingleParameterResult saveResult = this.SaveSingleReadModifyParameter(readModifyParams,errorparam);

            if (saveResult == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
            {
                returnResult = false;
            }
            

            return returnResult;
        }

        #endregion

        #region SaveAllReadmodifyParams

        /// <summary>
        /// Save All Read Modify Params.
        /// </summary>
        /// <param name="readModifyParams">
        /// <para>Parameters that are to be changed on the tacho.</para>
        /// </param>
        /// <returns>True if the parameters were saved</returns>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Delegates to SaveReadModifyParams, so only the first dirty entry is written per
            // call.
            return this.SaveReadModifyParams(readModifyParams);
        }

        #endregion

        #region Save Single Readmodify Params
        /// <summary>
        /// Saves the individual read modify param to the tacho.
        /// </summary>
        /// <param name="readModifyParams">
        /// <para>Params that have been changed by the user.</para>
        /// </param>
        /// <param name="type">
        /// <para>The dirty param read modify param.</para>
        /// </param>
        /// <returns>The result of the save</returns>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool returnResult = false;
            ReadModify editedParam;
            int editedTachoSealRecordIndex;

            // With no dirty entry, or on a model listed in CanTachoSaveSingleParams, nothing is
            // written and the result is Failed.
            if (this.GetEditedChildParam(readModifyParams, out editedParam, out editedTachoSealRecordIndex)) 
            {
                if (this.CanTachoSaveSingleParams())
                {
                    EnumEquipmentType seal = EnumEquipmentType.Unspecified;

                    // Looks up resource entries matched from the display name. The first key that
                    // parses as an EnumEquipmentType wins; Enum.TryParse also accepts numeric
                    // strings.
                    foreach (System.Collections.DictionaryEntry providerName in Utils.GetResourcesFromString(editedParam.Name))
                    {
                        if( Enum.TryParse(providerName.Key.ToString(), out seal) )
                        {
                            break;
                        }
                    }
                    
                    if (seal == EnumEquipmentType.Unspecified)
                    {
                        throw new SyleliaException("Unable to parse seal equipment type", EnumErrorCode.GenericCommunicationError);
                    }

                    // The equipment type's numeric value becomes a two-digit lowercase hex prefix.
                    // For example, a type of 10 gives "0a", which is then followed by the edited
                    // value.
                    byte sealId = (byte)seal;

                    StringBuilder hex = new StringBuilder(2);
                    hex.AppendFormat("{0:x2}", sealId);

                    string updateHexStr = hex + editedParam.Value;

                    returnResult = this.UpdateDigitalReadModifyParameter(updateHexStr, editedTachoSealRecordIndex);
                    // The list index doubles as the seal record index, which holds because
                    // GetAllReadModifyParameters adds seals in record order. IsDirty is cleared
                    // even when the write returns false.
                    readModifyParams[editedTachoSealRecordIndex].IsDirty = false;

                    // Remembers which sub-parameter was just saved; GetAllReadModifyParameters
                    // resets it to -1.
                    IndexOfLastEditedSubParameter = editedTachoSealRecordIndex;
                }
            }

            return returnResult ? EnumReadModifyDataProviderSaveSingleParameterResult.Succeeded : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }
        
        /// <summary>
        /// Returns the parameter and parameter index which has been edited, if no dirty data is found, will return null.
        /// </summary>
        /// <param name="readModifyParams">
        /// <para>Parameters that are to be changed on the tacho.</para>
        /// </param>
        /// <param name="editedParam">
        /// <para>The dirty param.</para>
        /// </param>
        /// <param name="editedTachoSealRecordIndex">
        /// <para>The index of the dirty param from the param list.</para>
        /// </param>
        /// <returns>True if a dirty param was found</returns>
        private bool GetEditedChildParam(List<ReadModify> readModifyParams, out ReadModify editedParam, out int editedTachoSealRecordIndex)
        {
            bool returnResult = false;

            editedParam = null;
            editedTachoSealRecordIndex = 0;

            Trace.WriteLine("OPT-303 : Checking for dirty seal records...");

            // This filtered list is used only for tracing the dirty records.
            List<ReadModify> _test = readModifyParams.Where(x => x.IsDirty).ToList();
            foreach (var item in _test)
            {
                Trace.WriteLine("dirty seal rec found - " + item.Type + ", "+item.Name);
            }
            
            // The first dirty entry wins. Later dirty entries stay dirty and are picked up by
            // later save calls.
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                var param = readModifyParams[i];

                if (param.IsDirty)
                {
                    editedParam = param;
                    editedTachoSealRecordIndex = i;
                    returnResult = true;
                    break;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// The models named below cannot save single parameters. SE5000 and every model not listed
        /// fall through to true.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                //DigitalQUARIREX tacho does not support saving via indvidual paramids
                case EnumSupportedTachographModel.DigitalQUARIREX:
                case EnumSupportedTachographModel.DTCO1381:
                case EnumSupportedTachographModel.DTCO1381v8:
                    return false;
                case EnumSupportedTachographModel.SE5000:
                    break;

            }

            return true;
        }
    #endregion
       
        #region Format tacho seals number

        private ReadModify[] GetSealsNumbers(byte[] value, EnumSupportedTachographModel tachoId)
        {
             string name = string.Empty;
             
             // Room for five seals, one per 11-byte record. A sixth complete record would throw
             // IndexOutOfRangeException, and a trailing partial record is ignored.
             ReadModify[] serialNumbers = new ReadModify[5];

            ushort equipType;


            byte sealcount = 0;

            string valhex = string.Empty;


            for (int i = 0; i < value.Length; i++)
            {
                // Puts a hyphen between the bytes of a record but not before its first byte,
                // because i is a multiple of 11 exactly at a record start. A record thus reads
                // like "3C-0A-...".
                if (i > 0 && (i % 11) != 0)
                {
                    valhex += "-";
                }
                // Turns the high nibble into an uppercase hex character: 0x30 is '0', and adding 7
                // past '9' lands on 'A'. For example, 0x3C gives '3' here and 'C' from the low
                // nibble below.
                int charval = ((value[i] & 0xF0) >> 4) + 0x30;
                if (charval > 0x39)
                {
                    charval += 0x7;
                }
                valhex += Convert.ToChar(charval);

                charval = (value[i] & 0xF) + 0x30;
                if (charval > 0x39)
                {
                    charval += 0x7;
                }
                valhex += Convert.ToChar(charval);

                // True at i = 10, 21, 32 and so on, when the current record's 11 bytes are
                // complete.
                if (((i + 1) % 11) == 0)
                {

                    // Picks the value-list key for the model. Any model other than the three read
                    // above throws here.
                    if (tachoId == EnumSupportedTachographModel.QUARIREX1C)
                    {
                        equipType = 0xFE9F;     
                    }
                    else if (tachoId == EnumSupportedTachographModel.QUARIREX2A)
                    {
                        equipType = 0xFDB4;
                    }
                    else if (tachoId == EnumSupportedTachographModel.DTCO1381v9)
                    {
                        equipType = 0xFD0C;
                    }
                    else
                    {
                        throw new SyleliaException("The current tachograph does not support tachograph seals", EnumErrorCode.TachoDoesNotSupportDocument,new SyleliaAppExtendedExceptionInfo{TachoType = tachoId});
                    }
                    

                    // value[i - 10] is the record's first byte, the equipment type; values above
                    // 16 are clamped to 16. Because the array is the stored buffer, the clamp also
                    // changes the bytes a later save sends.
                    if (value[i - 10] > 16)
                    {
                        // if this is the case the the seal has an unknown value/has not been impemented
                        value[i - 10] = 16;
                        
                    }

                    // The enum name serves as the resource key. GetString returns null if no
                    // resource has that name, which leaves the seal without a display name.
                    string equipmentid = ((EnumEquipmentType)value[i - 10]).ToString();
                    name = WPResources.ResourceManager.GetString((equipmentid));

                        // Splits the record back into its 11 two-character hex pairs before
                        // conversion.
                        string[] digits = valhex.Split('-');
                        string dig = StringExtensions.ConvertHexAsciiArrayToString(digits);
                    
                        // Skips the first character of the converted string, then keeps the next
                        // two and the next eight. These ten characters become the displayed value.
                        string hexRes = new string(dig.Skip(1).Take(2).ToArray());
                        string serial = new string(dig.Skip(3).Take(8).ToArray());
                        valhex = hexRes + serial;
                    
                    // Counts seals as "Seal1" to "Seal5"; Enum.Parse throws if the counter names a
                    // member that does not exist.
                    ReadModifyParameterType modParamType = (ReadModifyParameterType) Enum.Parse(typeof (ReadModifyParameterType), "Seal" + (sealcount+1));

                var tachoSealModel = new ReadModify(modParamType, name, valhex, this._ValListHelper.GetValueList(equipType),true);

                    
                

                serialNumbers[sealcount++] = tachoSealModel;
                


                // Cleared so the next record starts with an empty hex string.
                valhex = string.Empty;
                }
            }

            return serialNumbers;
        }

        #endregion
    }
}
