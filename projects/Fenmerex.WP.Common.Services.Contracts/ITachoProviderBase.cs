using System.Collections.Generic;

using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider
{
    /// <summary>
    /// Defines the specification for a Library (Service) class that facilitates
    /// correct reading and writing of parameter set data between a database, an interface
    /// board and a connected analogue or digital tachograph.
    /// </summary>
    public interface ITachoProviderBase
    {
        #region PROPERTIES

        /// <summary>
        /// Provides access to a DB (Tacho) Data Provider.
        /// </summary>
        /// <remarks>Note: Properties do not generally have summary or brief comments</remarks>
        ITachoDataProvider DB { get; }

        /// <summary>
        /// Provides access to a KLine (Serial communications) Provider.
        /// </summary>
        /// <remarks>Note: Properties do not generally have summary or brief comments</remarks>
        ITachoKLineProvider KLine { get; }

        /// <summary>
        /// Provide access to information about the connected tachograph e.g tacho name
        /// ecu serial number and product PN etc.
        /// </summary>
        /// <remarks>Note: Properties do not generally have summary or brief comments</remarks>
        ITachographInformation ConnectedTacho { get; }
        #endregion

        #region METHODS

        /// <summary>
        /// Set connected tachograph information to the object referred to by ConnectedTacho based
        /// on the input ITachoType object.
        /// </summary>
        /// <param name="tachoType">The tacho type to populate the ConnectedTacho</param>
        void SetConnectedTachoInformation(ITachoType tachoType);
        
        /// <summary>
        /// Checks to see likely the last connected tachograph to the IB device has been changed.
        /// 
        /// This method attempts to communicate with the last tacho known to have connected to the
        /// interface board and requests the ecu serial number - A change is deemed to have taken
        /// place if the  response to the ecu serial number request from the previously connected
        /// tacho  does not match the the ecu serial number response from te device currently
        /// detected as connected.
        /// </summary>
        void CheckForConnectedTachoChange();

        /// <summary>
        /// Initiates a request to queue for server time or tail up communications depending on whether
        /// the reset flag has been set to open for writing or not respectively.
        /// 
        /// Calling this method is a pre-requisite to invoking methods that will neccesarily be writing
        /// or reading to/from the tachograph that can be done via an already open comms session.
        /// <param name="openForWriting">Open for writing when connected = true, otherwise false</param>
        /// <param name="tachoSwap">If true this flags comms to swap ecu identity to ecu identity 2 where that feature is supported by the tachograph</param>
        /// </summary>
        void InitiateComms(bool openForWriting = false, bool tachoSwap = false);
        
        /// <summary>
        /// Stops the comms resources used by queue and tail up so that further requests can be made i.e.
        /// a request for a non time critical KLine read could be invoked using the tail-up comms stream.
        /// </summary>
        void StopCommsResources();
        
        /// <summary>
        /// Initiates the process of writing all the supplied parameters to the connected tachograph device.
        /// NB - Inside this KLineWriteTachoParameterSet method a call to the KLineCheckTachoCompatibility()
        ///      method is invoked to ensure that the tachograph will accept the parameters contained with-
        ///      in the paramDataForKLineWrite collection. This call can be omitted in circumstances where 
        ///      it is guaranteed that the parameters in the set are likely to be compatible with the conn-
        ///      ected tachograph e.g. a tachograph swap was successfully carried out on the exact same P-
        ///      to version of tachograph. If not known to be absolutely the same, a likely mismatch will be
        ///      detected and MustBeOperatedSorry exception is thrown, telling the driver to remove the tac-
        ///      chograph and re-insert it to try agains in the hope the tachograph detects correctly when in-
        ///      serted the second time.
        /// </summary>
        ///<param name="paramDataForKLineWrite">contains the parameters with the values set that we wish to write to the tacho during this one method call, paramDataForKLineWrite</param>
        ///<param name="connectedTachoChecked">a value of false means that the connectedTacho has not been previously verified to be the same as the one passed in in parameter 'paramDataForKLineWrite', else this should be true if the check has been carried out by the caller prior to calling this method</param>
        void KLineSendTachoParameterSet(
            IList<ITachoParameter> paramDataForKLineWrite, bool connectedTachoChecked = false);

        /// <summary>
        /// Initiates the process of reading any matching parameters from the connected tachograph using hard coded parameters from the database associated
        /// with the connnectTachoName.
        /// NB - Inside this KLineReadTachoParameterSet method a call to the KLineCheckTachoCompatibility()
        ///      method is invoked to ensure that the tachograph will accept the parameters contained with-
        ///      in the paramDataForKLineWrite collection. This call can be omitted in circumstances where
        ///      it is guaranteed that the parameters in the set are likely to be compatible with the conn-
        ///      ected tachograph e.g. a tachograph swap was successfully carried out on the exact same P-
        ///      to version of tachograph. If not known to be absolutely the same, a likely mismatch will be
        ///      detected and MustBeOperatedSorry exception is thrown, telling the driver to remove the tac-
        ///      chograph and re-insert it to try agains in the hope the tachograph detects correctly when in-
        ///      serted the second time.
        ///</summary>
        /// <param name="connectedTachoChecked">a value of false means that the connectedTacho has not been previously verified to be the same as the one passed in in parameter 'paramDataForKLineWrite', else this should be true if the check has been carried out by the caller prior to calling this method</param>
        /// <remarks>This method returns a list of read back parameters that have been read from
        /// the tachograph.</remarks>
        IList<ITachoParameter> KLineReadParameterSet(bool connectedTachoChecked = false);

        /// <summary>
        /// Initiates a read of the connected tacho for a parameter value described by an rdi that returns a raw
        /// uninterpreted read back as a byte array.
        ///</summary>
        ///<param name="rdi">- rdi of the parameter to read</param>
        byte[] KLineReadByteArrayParameter(ushort rdi);
        /// <summary>
        /// Writes raw bytes for one rdi with no typing or format conversion, the write counterpart
        /// of KLineReadByteArrayParameter. The caller is responsible for the length and byte order
        /// the tachograph expects.
        /// </summary>
        void KLineWriteByteArrayParameter(ushort rdi, byte[] data);
        
        /// <summary>
        /// Takes the list of tacho parameters, serializes them
        /// into memory and writes them into the database for later retrieval.
        /// </summary>
        /// <param name="tachoParams">List of tacho parameter objects</param>
        void WriteParameterSetDataToDB(IList<ITachoParameter> tachoParams);

        /// <summary>
        /// This method reads any parameters correctly matched to the tachograph described
        /// by the information passed into the tachoInformation parameter from the underlying
        /// database.
        /// <para><b>Parameter data returned can be trusted to be valid and correctly sourced
        /// from a tacho with matching major, minor and security version. The data is wholly
        /// derived from the database</b></para>
        /// </summary>
        /// <param name="tachoInformation">Describes, name, major, minor and security version of tacho</param>
        /// <returns>Matching parameter collection - Count will be 0 if parameter set in db for tacho does not exist</returns>
        IList<ITachoParameter> ReadParameterSetWithDataFromDB(ITachographInformation tachoInformation);
        #endregion
    }
}
