/*
 * Plain mutable holder that pairs a sheet-type enum value with a button image key and a display
 * name. ApplicationSheetTypeDataProvider fills one of these for each sheet type it offers and
 * hands them out as IApplicationSheetType. The setters do no checks, so null names or image keys
 * pass through unchanged.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels
{
    public class ApplicationSheetType : IApplicationSheetType
    {
        #region Fields
        private EnumApplicationSheetType _Type;
        private string _ButtonImage;
        private string _Name;
        #endregion

        #region Properties

        public EnumApplicationSheetType Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        public string ButtonImage
        {
            get
            {
                return _ButtonImage;
            }
            set
            {
                _ButtonImage = value;
            }
        }      

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        #endregion
    }
}
