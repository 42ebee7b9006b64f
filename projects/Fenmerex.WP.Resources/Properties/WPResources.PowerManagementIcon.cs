// Properties of WPResources that the PowerManagementIcon tray window (written for part 004) shows and the shipped
// designer slices (part 181) lack, in the generated form; key = property name.
namespace Fenmerex.WP.Resources.Properties {
    public partial class WPResources {
        public static string WPNoBattery {
            get {
                return ResourceManager.GetString("WPNoBattery", resourceCulture);
            }
        }
        
        public static string WPPluggedIn {
            get {
                return ResourceManager.GetString("WPPluggedIn", resourceCulture);
            }
        }
    }
}
