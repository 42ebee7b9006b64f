// Properties of WPResources that the wizard framework (parts 012, 041, 042, 160) uses and the shipped designer
// slices (part 181) lack, in the generated form; key = property name.
namespace Fenmerex.WP.Resources.Properties {
    public partial class WPResources {
        /// <summary>
        /// Each getter asks the shared ResourceManager for the key spelled exactly like its own
        /// property name, in the class's resourceCulture, so renaming a property without renaming
        /// its key string breaks the lookup.
        /// </summary>
        public static string LPPdVM_Back {
            get {
                return ResourceManager.GetString("LPPdVM_Back", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is cached in these properties: every read repeats the lookup, so a change of
        /// resourceCulture shows up on the next read.
        /// </summary>
        public static string LPPdVM_CurrentPage {
            get {
                return ResourceManager.GetString("LPPdVM_CurrentPage", resourceCulture);
            }
        }
        
        public static string LPPdVM_ExcelExport {
            get {
                return ResourceManager.GetString("LPPdVM_ExcelExport", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResourceManager.GetString falls back from the requested culture through its parent
        /// cultures to the neutral resources before giving up.
        /// </summary>
        public static string LPPdVM_Export {
            get {
                return ResourceManager.GetString("LPPdVM_Export", resourceCulture);
            }
        }
        
        public static string LPPdVM_Find {
            get {
                return ResourceManager.GetString("LPPdVM_Find", resourceCulture);
            }
        }
        
        /// <summary>
        /// If no resource set holds the key, GetString returns null rather than throwing, so
        /// callers can receive null here.
        /// </summary>
        public static string LPPdVM_FindNext {
            get {
                return ResourceManager.GetString("LPPdVM_FindNext", resourceCulture);
            }
        }
        
        public static string LPPdVM_FirstPage {
            get {
                return ResourceManager.GetString("LPPdVM_FirstPage", resourceCulture);
            }
        }
        
        public static string LPPdVM_LastPage {
            get {
                return ResourceManager.GetString("LPPdVM_LastPage", resourceCulture);
            }
        }
        
        public static string LPPdVM_NextPage {
            get {
                return ResourceManager.GetString("LPPdVM_NextPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the upper-case PDF exactly as written; resource keys are matched
        /// case-sensitively unless the ResourceManager's IgnoreCase is switched on.
        /// </summary>
        public static string LPPdVM_PDFExport {
            get {
                return ResourceManager.GetString("LPPdVM_PDFExport", resourceCulture);
            }
        }
        
        public static string LPPdVM_PageSetup {
            get {
                return ResourceManager.GetString("LPPdVM_PageSetup", resourceCulture);
            }
        }
        
        public static string LPPdVM_PreviousPage {
            get {
                return ResourceManager.GetString("LPPdVM_PreviousPage", resourceCulture);
            }
        }
        
        public static string LPPdVM_Print {
            get {
                return ResourceManager.GetString("LPPdVM_Print", resourceCulture);
            }
        }
        
        public static string LPPdVM_PrintPreview {
            get {
                return ResourceManager.GetString("LPPdVM_PrintPreview", resourceCulture);
            }
        }
        
        public static string LPPdVM_Refresh {
            get {
                return ResourceManager.GetString("LPPdVM_Refresh", resourceCulture);
            }
        }
        
        public static string LPPdVM_Stop {
            get {
                return ResourceManager.GetString("LPPdVM_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding a string to this group means adding a key of the same name to the resource files
        /// and a getter of the same shape here.
        /// </summary>
        public static string LPPdVM_TextToFind {
            get {
                return ResourceManager.GetString("LPPdVM_TextToFind", resourceCulture);
            }
        }
        
        public static string LPPdVM_TotalPages {
            get {
                return ResourceManager.GetString("LPPdVM_TotalPages", resourceCulture);
            }
        }
        
        public static string LPPdVM_WordExport {
            get {
                return ResourceManager.GetString("LPPdVM_WordExport", resourceCulture);
            }
        }
        
        public static string LPPdVM_Zoom {
            get {
                return ResourceManager.GetString("LPPdVM_Zoom", resourceCulture);
            }
        }
        
        /// <summary>
        /// These two caption keys sit outside the LPPdVM_ group but are looked up the same way, one
        /// getter per key.
        /// </summary>
        public static string button_No_Caption {
            get {
                return ResourceManager.GetString("button_No_Caption", resourceCulture);
            }
        }
        
        public static string button_Yes_Caption {
            get {
                return ResourceManager.GetString("button_Yes_Caption", resourceCulture);
            }
        }
    }
}
