/*
 * Pairs a display name with a 16-bit CAN filter value, which ISE5000CSModel exposes as its
 * CANFilter property.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public class CANFilterValue
    {
        public string Name { get; set; }
        public ushort Value { get; set; }
    }

}
