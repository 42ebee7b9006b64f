/*
 * Decodes a fixed 104-byte buffer into a struct of 26 unsigned 32-bit counters and times.
 * GetPulseData reads the buffer as consecutive big-endian words, one per struct field in
 * declaration order, so field N comes from bytes 4N to 4N+3. The caller supplies and owns the
 * buffer. Nothing is kept between calls, and each call returns a new struct.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture
{
    public class PulseCaptureData : IPulseCaptureData
    {
				/// <summary>
				/// Declaration order matches the word order GetPulseData reads: first updateTime
				/// and totalTime, then six groups (w, roller 1, roller 2, l 1, l 2, flexi) of
				/// count, total count, new and old pulse time. Decoding assigns each field by name,
				/// so reordering the fields alone does not change which bytes each field gets.
				/// </summary>
				public struct CapturedPulseData
            {
						public uint updateTime;
						public uint totalTime;
						public uint wFactorCount;
						public uint wFactorTotalCount;
						public uint wFactorNewPulseTime;
						public uint wFactorOldPulseTime;
						public uint rollerFactor1Count;
						public uint rollerFactor1TotalCount;
						public uint rollerFactor1NewPulseTime;
						public uint rollerFactor1OldPulseTime;
						public uint rollerFactor2Count;
						public uint rollerFactor2TotalCount;
						public uint rollerFactor2NewPulseTime;
						public uint rollerFactor2OldPulseTime;
						public uint lFactor1Count;
						public uint lFactor1TotalCount;
						public uint lFactor1NewPulseTime;
						public uint lFactor1OldPulseTime;
						public uint lFactor2Count;
						public uint lFactor2TotalCount;
						public uint lFactor2NewPulseTime;
						public uint lFactor2OldPulseTime;
						public uint flexiCount;
						public uint flexiTotalCount;
						public uint flexiNewPulseTime;
						public uint flexiOldPulseTime;
				}

        /// <summary>
        /// Needs at least 104 bytes. A shorter array throws IndexOutOfRangeException partway
        /// through and a null array throws NullReferenceException. Bytes past index 103 are
        /// ignored. The struct starts zeroed and every field is then overwritten.
        /// </summary>
        public CapturedPulseData GetPulseData(byte[] result)
					{
					CapturedPulseData data = new CapturedPulseData();

            // Each byte is promoted to int before the shift, so a top byte of 0x80 or more makes
            // the sum negative; the uint cast keeps the bit pattern in the default unchecked
            // context. The shifted parts never overlap, so + acts like |. Example: bytes 00 00 01
            // 2C give 0x12C = 300.
            data.updateTime = (UInt32)((result[0] << 24) + (result[1] << 16) + (result[2] << 8) + result[3]);
            data.totalTime = (UInt32)((result[4] << 24) + (result[5] << 16) + (result[6] << 8) + result[7]);
            data.wFactorCount = (UInt32)((result[8] << 24) + (result[9] << 16) + (result[10] << 8) + result[11]);
            data.wFactorTotalCount = (UInt32)((result[12] << 24) + (result[13] << 16) + (result[14] << 8) + result[15]);
            data.wFactorNewPulseTime = (UInt32)((result[16] << 24) + (result[17] << 16) + (result[18] << 8) + result[19]);
            data.wFactorOldPulseTime = (UInt32)((result[20] << 24) + (result[21] << 16) + (result[22] << 8) + result[23]);
            // Roller factor 1 words start at byte 24 (word 6), after the two header words and the
            // four w factor words.
            data.rollerFactor1Count = (UInt32)((result[24] << 24) + (result[25] << 16) + (result[26] << 8) + result[27]);
            data.rollerFactor1TotalCount = (UInt32)((result[28] << 24) + (result[29] << 16) + (result[30] << 8) + result[31]);
            data.rollerFactor1NewPulseTime = (UInt32)((result[32] << 24) + (result[33] << 16) + (result[34] << 8) + result[35]);
            data.rollerFactor1OldPulseTime = (UInt32)((result[36] << 24) + (result[37] << 16) + (result[38] << 8) + result[39]);
            data.rollerFactor2Count = (UInt32)((result[40] << 24) + (result[41] << 16) + (result[42] << 8) + result[43]);
            data.rollerFactor2TotalCount = (UInt32)((result[44] << 24) + (result[45] << 16) + (result[46] << 8) + result[47]);
            data.rollerFactor2NewPulseTime = (UInt32)((result[48] << 24) + (result[49] << 16) + (result[50] << 8) + result[51]);
            data.rollerFactor2OldPulseTime = (UInt32)((result[52] << 24) + (result[53] << 16) + (result[54] << 8) + result[55]);
            data.lFactor1Count = (UInt32)((result[56] << 24) + (result[57] << 16) + (result[58] << 8) + result[59]);
            data.lFactor1TotalCount = (UInt32)((result[60] << 24) + (result[61] << 16) + (result[62] << 8) + result[63]);
            data.lFactor1NewPulseTime = (UInt32)((result[64] << 24) + (result[65] << 16) + (result[66] << 8) + result[67]);
            data.lFactor1OldPulseTime = (UInt32)((result[68] << 24) + (result[69] << 16) + (result[70] << 8) + result[71]);
            data.lFactor2Count = (UInt32)((result[72] << 24) + (result[73] << 16) + (result[74] << 8) + result[75]);
            data.lFactor2TotalCount = (UInt32)((result[76] << 24) + (result[77] << 16) + (result[78] << 8) + result[79]);
            data.lFactor2NewPulseTime = (UInt32)((result[80] << 24) + (result[81] << 16) + (result[82] << 8) + result[83]);
            data.lFactor2OldPulseTime = (UInt32)((result[84] << 24) + (result[85] << 16) + (result[86] << 8) + result[87]);
            data.flexiCount = (UInt32)((result[88] << 24) + (result[89] << 16) + (result[90] << 8) + result[91]);
            data.flexiTotalCount = (UInt32)((result[92] << 24) + (result[93] << 16) + (result[94] << 8) + result[95]);
            data.flexiNewPulseTime = (UInt32)((result[96] << 24) + (result[97] << 16) + (result[98] << 8) + result[99]);
            data.flexiOldPulseTime = (UInt32)((result[100] << 24) + (result[101] << 16) + (result[102] << 8) + result[103]);

        return data;
						}
    }
}
