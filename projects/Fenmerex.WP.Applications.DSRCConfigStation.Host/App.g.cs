#pragma warning disable CS1591

namespace Fenmerex.WP.Applications.DSRCConfigStation.Host {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        private bool _contentLoaded;

        /// <summary>
        /// Initialize the Application object, sets up the StartupUri and
        /// calls App.OnStartup
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.4.0")]
        public App() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Initialize the Application object, sets up the StartupUri and
        /// calls App.OnStartup
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Fenmerex.WP.Applications.DSRCConfigStation.Host;component/app.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Stoneridge.WP.Applications.DSRCConfigStation.Host\App.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.4.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            Fenmerex.WP.Applications.DSRCConfigStation.Host.App app = new Fenmerex.WP.Applications.DSRCConfigStation.Host.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore CS1591
