/*
 * Names the four buttons of the menu view, one value per button.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Enums
{
    public enum EnumSE5000MenuViewButtons
    {
        FenmerexConfigsButton,
        UserConfigsButton,
        CreateNewUserConfigButton,
        ImportNewUserConfigButton
    }
}
