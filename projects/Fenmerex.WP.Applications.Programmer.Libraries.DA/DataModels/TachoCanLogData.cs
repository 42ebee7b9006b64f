/*
 * One CAN frame record: Data is a fixed eight-byte buffer and Timestamp is local time at
 * construction.
 */
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
   public class TachoCanLogData
   {
      public uint Identifier { get; set; } = (uint)0;
      public byte DLC { get; set; }  = (byte)0;
      public byte[] Data { get; private set; } = new byte[8];
      public DateTime Timestamp { get; private set; } = DateTime.Now;
   }
}
