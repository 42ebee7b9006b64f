/*
 * Newtonsoft.Json models for file-transfer, keep-alive and OBU transaction messages, where each
 * message is a single-key envelope such as {"FileGet-Rs":{"id":…,"data":{…}}}. Each *Root class
 * implements IQMessage and holds one envelope property whose JsonProperty name is the outer key,
 * and the envelope in turn pairs an id with a data object mapped field by field. The interface
 * members (MessageName, InheritedType, MessageType, JSONMessage, ErrorCode) are all JsonIgnore, so
 * only the envelope is written or read and callers fill the metadata themselves. Root constructors
 * record their own runtime type name in InheritedType; KeepAlive instead presets all of its
 * metadata.
 */
using System;
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /*
    {"FileGet-Rs":{"id":1810,"data":{"sid":7,"size":146,"owner":1,"mode":0,"chunk_max":2048}}}
    */
    public class FileGetRsRoot : Interfaces.IQMessage
    {
        /// <summary>
        /// GetType returns the runtime type, so this stores "FileGetRsRoot" here, but a derived
        /// class would store its own name; the private setter leaves the constructor as the only
        /// place it is assigned.
        /// </summary>
        public FileGetRsRoot()
        {
            InheritedType = this.GetType().Name;
        }

        /// <summary>
        /// JsonIgnore keeps this and the other interface properties out of the JSON in both
        /// directions, so after deserializing they stay at their defaults until the caller sets
        /// them.
        /// </summary>
        [JsonIgnore]
        public string MessageName { get; set; }
       
        [JsonIgnore]
        public string InheritedType { get; private set; }
       
        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }
       
        [JsonIgnore]
        public string JSONMessage { get; set; }

        /// <summary>
        /// The wire key contains a hyphen, which is not a legal C# identifier, so JsonProperty maps
        /// "FileGet-Rs" onto FileGet_Rs; without the attribute Json.NET would look for "FileGet_Rs"
        /// and leave this null.
        /// </summary>
        [JsonProperty("FileGet-Rs")]
        public FileGetRs FileGet_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

    }
    /*{"FileGet-Rs":{"id":1810,"data":{"sid":7,"size":146,"owner":1,"mode":0,"chunk_max":2048}}}*/
    public class FileGetRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Null if the incoming envelope has no "data" object, so callers reading SessionId or
        /// ChunkMax need the element present.
        /// </summary>
        [JsonProperty("data")]
        public FileGetRsData FileGetRsDataElement { get; set; }
    }
    /*..."data":{"sid":7,"size":146,"owner":1,"mode":0,"chunk_max":2048}} */
    public class FileGetRsData
    {
        [JsonProperty("sid")]
        public int SessionId { get; set; }

        [JsonProperty("size")]
        public int Size { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }

        [JsonProperty("mode")]
        public int Mode { get; set; }

        [JsonProperty("chunk_max")]
        public int ChunkMax { get; set; }
    }
    /*
        {"FilePut-Rq":{"id":1811,"data":{"path":"/Volume/tmp/data.json.1024","size":433209840,"owner":1,"mode":1}}}
        */
    public class FilePutRqRoot : Interfaces.IQMessage
    {
        public FilePutRqRoot()
        {
            InheritedType = this.GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        /// <summary>
        /// Serializing this root yields {"FilePut-Rq":{"id":…,"data":{…}}} with nothing else at the
        /// top level, because every other member is ignored.
        /// </summary>
        [JsonProperty("FilePut-Rq")]
        public FilePutRq FilePut_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

    }
    public class FilePutRq
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("data")]
        public FilePutRqData FilePutRqDataElement { get; set; }
    }
    /*
    {"FilePut-Rq":{"id":1812,"data":{"path":"/Volumes/tmp/data.json.1024","size":433209840,"owner":1,"mode":1}}}
    */
    public class FilePutRqData
    {
        [JsonProperty("path")]
        public string FilePath { get; set; }

        /// <summary>
        /// Size, Owner and Mode are strings here, so serializing this class writes them quoted,
        /// e.g. "size":"433209840", rather than as the bare numbers in the sample above.
        /// </summary>
        [JsonProperty("size")]
        public string Size { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }
    }

    // {"FilePut-Rs":{"id":1811,"data":{"sid":9,"chunks":1}}}
    public class FilePutRsRoot : Interfaces.IQMessage
    {
        public FilePutRsRoot()
        {
            InheritedType = this.GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("FilePut-Rs")]
        public FilePutRs FilePut_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

    }
    public class FilePutRs
    {
        /// <summary>
        /// In the sample pairs the response carries the same id as the request it answers (1811
        /// with 1811, 1812 with 1812).
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("data")]
        public FilePutRsData FilePutRsDataElement { get; set; }
    }
    /*
       {"FilePut-Rs":{"id":1812,"data":{"sid":10,"chunks":1}}}
    */
    public class FilePutRsData
    {
        [JsonProperty("sid")]
        public int SessionId { get; set; }

        /// <summary>
        /// Read as an int, so a "chunks" value outside Int32 range cannot be stored.
        /// </summary>
        [JsonProperty("chunks")]
        public int Chunks { get; set; }
    }
    // {"FileReport":{"id":1812,"data":{"sid":8,"path":"/Volume/tmp/data.json.1024","size":433209840}}}
    public class FileReportRoot : Interfaces.IQMessage
    {
        public FileReportRoot()
        {
            InheritedType = this.GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        /// <summary>
        /// Property and type share the name FileReport; the JSON key is fixed by the attribute, not
        /// by either name.
        /// </summary>
        [JsonProperty("FileReport")]
        public FileReport FileReport { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

    }
    public class FileReport
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("data")]
        public FileReportData FileReportDataElement { get; set; }
    }
    /*
 {"FileReport":{"id":1812,"data":{"sid":8,"path":"/Volume/tmp/data.json.1024","size":433209840}}}
 */
    public class FileReportData
    {
        [JsonProperty("sid")]
        public int SessionId { get; set; }

        [JsonProperty("path")]
        public string FilePath { get; set; }

        /// <summary>
        /// Size is an int, so the largest size it can hold is 2,147,483,647; the sample 433209840
        /// fits with room to spare.
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }
    }

    /*
  {"KeepAlive":{"id":1561}}
 */
    public class KeepAlive : Interfaces.IQMessage
    {   

        /// <summary>
        /// Unlike the other roots, this constructor sets every metadata property itself: a fixed
        /// name, MessageType KeepAlive, and an empty InheritedType instead of the type name.
        /// </summary>
        public KeepAlive()
        {
            MessageName = "KeepAlive";
            InheritedType = string.Empty;
            MessageType = Enumerations.Enumerations.QMessageType.KeepAlive;
            // JSONMessage is a fixed literal; since every member of this class is JsonIgnore,
            // serializing the object itself produces just {}, so this string is the only text the
            // class carries.
            JSONMessage = "{" + "xyz" + "}";
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }

    /*
     *  {"ObuTrans":{
            "id":1,
            "data":{
                "model":"HU",
                "aid":417,
                "eid":132,
                "context":"hu",
                "report":{
                    "LID":"OBU_ID",
                    "manufacturerID":"Manufacturer",
                    "obestatus":"6200000000000000000",
                    "encryptedTachographPayload":"",
                    "dSRCSecurityData":""
                }
            }
        }}
     *  */
    public class ObuTransRoot : Interfaces.IQMessage
    {
        /// <summary>
        /// Same pattern as the file roots: the runtime type name goes into InheritedType and the
        /// rest is left for the caller.
        /// </summary>
        public ObuTransRoot()
        {
            InheritedType = this.GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("ObuTrans")]
        public ObuTrans ObuTrans { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
    public class ObuTrans
    {
        /// <summary>
        /// Id is a long here, whereas the file-transfer envelopes use int ids.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("data")]
        public ObuTransData ObuTransDataElement { get; set; }
    }
    public class ObuTransData
    {
        [JsonProperty("model")]
        public string TransactionModel { get; set; }

        [JsonProperty("aid")]
        public int ApplicationId { get; set; }

        [JsonProperty("eid")]
        public int Eid { get; set; }

        [JsonProperty("context")]
        public string Context { get; set; }

        /// <summary>
        /// The nested "report" object is mapped by ObuTransReport; if it is absent this stays null.
        /// </summary>
        [JsonProperty("report")]
        public ObuTransReport ObuTransReportElement { get; set; }
    }
    public class ObuTransReport
    {
        [JsonProperty("LID")]
        public string LID { get; set; }

        [JsonProperty("manufacturerID")]
        public string ManufacturerID { get; set; }

        /// <summary>
        /// Kept as text, so the digit string passes through unparsed and unchanged in length.
        /// </summary>
        [JsonProperty("obestatus")]
        public string ObeStatus { get; set; }

        /// <summary>
        /// The sample sends empty strings for both of these, which arrive as empty strings, not
        /// null.
        /// </summary>
        [JsonProperty("encryptedTachographPayload")]
        public string EncryptedTachographPayload { get; set; }

        [JsonProperty("dSRCSecurityData")]
        public string DSRCSecurityData { get; set; }
    }

    /// <summary>
    /// Uses the same "ObuTrans" wire key as ObuTransRoot, so the same JSON text can be read into
    /// either class; which one is built depends only on the type the caller deserializes into.
    /// </summary>
    public class ObuTransEchoRoot : Interfaces.IQMessage
    {
        public ObuTransEchoRoot()
        {
            InheritedType = this.GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        /// <summary>
        /// The property name differs from ObuTransRoot's, but the JsonProperty key is identical, so
        /// both roots serialize to the same outer key.
        /// </summary>
        [JsonProperty("ObuTrans")]
        public ObuTransEcho ObuTransEcho { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
    public class ObuTransEcho
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("data")]
        public ObuTransEchoData ObuTransDataElement { get; set; }
    }
}
