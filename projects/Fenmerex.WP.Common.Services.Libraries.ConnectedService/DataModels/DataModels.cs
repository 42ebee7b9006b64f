// The cloud API data models of ConnectedService, missing from the first commit; written from their callers
// (parts 195, 200, 203): the properties they set or read, which are also the JSON field names.
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels
{
    /// <summary>The error list of a 400/401/403 reply.</summary>
    public class Errors
    {
        public List<string> Messages { get; set; }
    }

    /// <summary>The body of a refused API call.</summary>
    public class BadRequest
    {
        public string Title { get; set; }

        public int Status { get; set; }

        public Errors Errors { get; set; }
    }

    /// <summary>A VU upgrade activity (logged locally, then posted).</summary>
    public class Smart2VUActivityRequest
    {
        public string ECUSerialNumber { get; set; }

        public string HardwareId { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareId { get; set; }

        public string MapId { get; set; }

        public string VUPId { get; set; }

        public int ActionType { get; set; }

        public string FailedMessage { get; set; }

        public string ActionDate { get; set; }
    }

    /// <summary>Asks for the next release (RUP) for a VU.</summary>
    public class Smart2RUPRequest
    {
        public string ECUSerialNumber { get; set; }

        public string HardwareId { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string MapId { get; set; }

        public string SoftwareId { get; set; }
    }

    /// <summary>The next release for a VU.</summary>
    public class Smart2RUPResponse
    {
        public string RUPId { get; set; }

        public string NextMapId { get; set; }

        public string NextSoftwareId { get; set; }

        public string NextTypeApprovalRevision { get; set; }
    }

    /// <summary>Starts a VU upgrade package (VUP) request.</summary>
    public class Smart2VUPInfoRequest
    {
        public string ECUSerialNumber { get; set; }

        public string VUChallenge { get; set; }

        public string RUPId { get; set; }
    }

    /// <summary>The id under which the VUP request is processed.</summary>
    public class Smart2VUPInfoResponse
    {
        public string RequestId { get; set; }
    }

    /// <summary>Polls a VUP request.</summary>
    public class Smart2VUPInfoPayloadRequest
    {
        public string RequestId { get; set; }
    }

    /// <summary>State of a VUP request: Status is processing or completed.</summary>
    public class Smart2VUPInfoPayloadResponse
    {
        public string VUPId { get; set; }

        public string VUSession { get; set; }

        public string Status { get; set; }
    }

    /// <summary>Fetches a VU upgrade package.</summary>
    public class Smart2VUPRequest
    {
        public string HardwareId { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareId { get; set; }

        public string MapId { get; set; }

        public string VUPId { get; set; }
    }

    /// <summary>A VU upgrade package, Base64.</summary>
    public class Smart2VUPResponse
    {
        public string Payload { get; set; }
    }

    /// <summary>What the cloud knows of a DSRC unit.</summary>
    public class DSRCDataResponse
    {
        public string HardwareNumber { get; set; }

        public string HardwareVersionSuffix { get; set; }

        public string HardwareVersionRevision { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }
    }

    /// <summary>Asks for a DSRC upgrade, its configuration only, or only whether one exists.</summary>
    public class DSRCUpgradeRequest
    {
        public string ECUSerialNumber { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public bool ConfigurationFileOnly { get; set; }

        public bool UpdateCheck { get; set; }
    }

    /// <summary>A DSRC upgrade: files Base64.</summary>
    public class DSRCUpgradeResponse
    {
        public string NextHardwareNumber { get; set; }

        public string NextHardwareVersion { get; set; }

        public string NextSoftwareNumber { get; set; }

        public string NextSoftwareVersion { get; set; }

        public string SoftwareFile { get; set; }

        public string ConfigurationFile { get; set; }
    }

    /// <summary>Asks which hardware versions (variants) have a configuration.</summary>
    public class DSRCConfigsRequest
    {
        public string HardwareNumber { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }
    }

    /// <summary>The hardware versions that have a configuration.</summary>
    public class DSRCConfigsResponse
    {
        public List<string> HardwareVersions { get; set; }
    }

    /// <summary>A DSRC update (logged locally, then posted).</summary>
    public class DSRCUpdateLogRequest
    {
        public string ECUSerialNumber { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string FailedMessage { get; set; }

        public string ActionDate { get; set; }
    }

    /// <summary>A DSRC configuration (logged locally, then posted).</summary>
    public class DSRCConfigLogRequest
    {
        public string ECUSerialNumber { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string FailedMessage { get; set; }

        public string ActionDate { get; set; }
    }

    /// <summary>A use of the DSRC tester (logged locally, then posted).</summary>
    public class DSRCTesterLogRequest
    {
        public string SerialNumber { get; set; }

        public DateTime LastUsed { get; set; }
    }

    /// <summary>An RDI write (logged locally, then posted).</summary>
    public class RDIWriteLogRequest
    {
        public string VIN { get; set; }

        public string HardwareNumber { get; set; }

        public string HardwareVersion { get; set; }

        public string SoftwareNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string RDI { get; set; }

        public string From { get; set; }

        public string To { get; set; }

        public DateTime ActionTime { get; set; }
    }
}
