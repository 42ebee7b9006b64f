/*
 * Sorts tachograph models into digital, analogue, radio-style and DIL-switch groups by fixed
 * member lists. IsAnalogue and IsRadioStyle are built on IsDigital, so adding a model to the
 * digital list also changes those two answers.
 */
using System;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class SupportedTachographModel
    {
        public static bool IsDigital(EnumSupportedTachographModel tachographModel)
        {
            bool isDigital;

            // Seven models count as digital. Any other value, including Empty or a member not
            // listed here, falls to default and is therefore treated as analogue.
            switch (tachographModel)
            {
                case EnumSupportedTachographModel.SyleliaSE5000:
                case EnumSupportedTachographModel.SyleliaSE5000_Connekt:
                case EnumSupportedTachographModel.Quarirex1381:
                case EnumSupportedTachographModel.Quarirex1381_1C:
                case EnumSupportedTachographModel.Actia:
                case EnumSupportedTachographModel.Efkon:
                case EnumSupportedTachographModel.Intellic_1C:
                    isDigital = true;
                    break;
                default:
                    isDigital = false;
                    break;
            }

            return isDigital;
        }

        /// <summary>
        /// A narrower list than IsDigital: only these two members return true.
        /// </summary>
        public static bool IsDigital1C(EnumSupportedTachographModel tachographModel)
        {
            return tachographModel == EnumSupportedTachographModel.SyleliaSE5000_Connekt ||
                   tachographModel == EnumSupportedTachographModel.Quarirex1381_1C;
        }

        /// <summary>
        /// Radio style covers every digital model plus three analogue ones.
        /// </summary>
        public static bool IsRadioStyle(EnumSupportedTachographModel tachographModel)
        {
            return IsDigital(tachographModel) ||
                   tachographModel == EnumSupportedTachographModel.Sylelia2400 ||
                   tachographModel == EnumSupportedTachographModel.Sylelia2200 ||
                   tachographModel == EnumSupportedTachographModel.Quarirex1324;
        }

        public static bool IsAnalogue(EnumSupportedTachographModel tachographModel)
        {
            return !IsDigital(tachographModel);
        }

        /// <summary>
        /// None of these three is in the digital list, so each of them also counts as analogue.
        /// </summary>
        public static bool HasDilSwitches(EnumSupportedTachographModel tachographModel)
        {
            return tachographModel == EnumSupportedTachographModel.Quarirex1318 ||
                   tachographModel == EnumSupportedTachographModel.Sylelia8300 ||
                   tachographModel == EnumSupportedTachographModel.Sylelia8400;
        }
    }
}
