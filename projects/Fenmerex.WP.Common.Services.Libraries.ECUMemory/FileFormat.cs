namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

/// <summary>
/// The memory-image file formats that FileHandling detects and loads (written from its callers).
/// </summary>
public enum FileFormat
{
    Binary,
    IntelHex,
    MotorolaS19,
    MotorolaS28,
    MotorolaS37,
    MotorolaMixed,
}

/// <summary>
/// Which Motorola S-record data record types a file may hold: S1 (16-bit), S2 (24-bit), S3 (32-bit) addresses, or any of them.
/// </summary>
public enum MotorolaSRecordStyle
{
    S19,
    S28,
    S37,
    Mixed,
}
