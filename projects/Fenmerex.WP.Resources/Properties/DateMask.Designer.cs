namespace Fenmerex.WP.Resources.Properties {
    /// <summary>
    ///   Klasa zasobu fortemnego typu przeznaczona do wyszukiwania zlokalizowanych ciągów itd.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie, za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie uruchom narzędzie Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DateMask {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DateMask() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie elementu ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Fenmerex.WP.Resources.Properties.DateMask", typeof(DateMask).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Umożliwia jawne ustawienie właściwości bieżącego wątku CurrentUICulture dla wszystkich
        ///   przypadków przeszukiwania zasobów w ramach tej klasy zasobu typu strongly, używając tego zasobu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string bg_BG_DateMaskDay {
            get {
                return ResourceManager.GetString("bg-BG_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd mm yyyy.
        /// </summary>
        public static string bg_BG_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("bg-BG_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do m.
        /// </summary>
        public static string bg_BG_DateMaskMonth {
            get {
                return ResourceManager.GetString("bg-BG_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do .
        /// </summary>
        public static string bg_BG_DateMaskSeparator {
            get {
                return ResourceManager.GetString("bg-BG_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string bg_BG_DateMaskYear {
            get {
                return ResourceManager.GetString("bg-BG_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string cs_CZ_DateMaskDay {
            get {
                return ResourceManager.GetString("cs-CZ_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.m.yyyy.
        /// </summary>
        public static string cs_CZ_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("cs-CZ_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do m.
        /// </summary>
        public static string cs_CZ_DateMaskMonth {
            get {
                return ResourceManager.GetString("cs-CZ_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do .
        /// </summary>
        public static string cs_CZ_DateMaskSeparator {
            get {
                return ResourceManager.GetString("cs-CZ_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string cs_CZ_DateMaskYear {
            get {
                return ResourceManager.GetString("cs-CZ_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd et yyyy.
        /// </summary>
        public static string da_DK_DateMaskDay {
            get {
                return ResourceManager.GetString("da-DK_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd et mm et yyyy.
        /// </summary>
        public static string da_DK_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("da-DK_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do mm.
        /// </summary>
        public static string da_DK_DateMaskMonth {
            get {
                return ResourceManager.GetString("da-DK_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do et.
        /// </summary>
        public static string da_DK_DateMaskSeparator {
            get {
                return ResourceManager.GetString("da-DK_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string da_DK_DateMaskYear {
            get {
                return ResourceManager.GetString("da-DK_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string de_CH_DateMaskDay {
            get {
                return ResourceManager.GetString("de-CH_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string de_CH_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("de-CH_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string de_CH_DateMaskMonth {
            get {
                return ResourceManager.GetString("de-CH_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string de_CH_DateMaskSeparator {
            get {
                return ResourceManager.GetString("de-CH_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string de_CH_DateMaskYear {
            get {
                return ResourceManager.GetString("de-CH_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string de_DE_DateMaskDay {
            get {
                return ResourceManager.GetString("de-DE_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string de_DE_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("de-DE_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string de_DE_DateMaskMonth {
            get {
                return ResourceManager.GetString("de-DE_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string de_DE_DateMaskSeparator {
            get {
                return ResourceManager.GetString("de-DE_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string de_DE_DateMaskYear {
            get {
                return ResourceManager.GetString("de-DE_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string de_LU_DateMaskDay {
            get {
                return ResourceManager.GetString("de-LU_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string de_LU_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("de-LU_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string de_LU_DateMaskMonth {
            get {
                return ResourceManager.GetString("de-LU_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string de_LU_DateMaskSeparator {
            get {
                return ResourceManager.GetString("de-LU_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string de_LU_DateMaskYear {
            get {
                return ResourceManager.GetString("de-LU_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string el_GR_DateMaskDay {
            get {
                return ResourceManager.GetString("el-GR_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ρρρρ/μμ/ηη.
        /// </summary>
        public static string el_GR_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("el-GR_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do μ.
        /// </summary>
        public static string el_GR_DateMaskMonth {
            get {
                return ResourceManager.GetString("el-GR_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string el_GR_DateMaskSeparator {
            get {
                return ResourceManager.GetString("el-GR_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ρρρρ.
        /// </summary>
        public static string el_GR_DateMaskYear {
            get {
                return ResourceManager.GetString("el-GR_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string en_GB_DateMaskDay {
            get {
                return ResourceManager.GetString("en-GB_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string en_GB_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("en-GB_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string en_GB_DateMaskMonth {
            get {
                return ResourceManager.GetString("en-GB_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string en_GB_DateMaskSeparator {
            get {
                return ResourceManager.GetString("en-GB_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string en_GB_DateMaskYear {
            get {
                return ResourceManager.GetString("en-GB_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string es_ES_DateMaskDay {
            get {
                return ResourceManager.GetString("es-ES_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/mm/yyyy.
        /// </summary>
        public static string es_ES_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("es-ES_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do m.
        /// </summary>
        public static string es_ES_DateMaskMonth {
            get {
                return ResourceManager.GetString("es-ES_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string es_ES_DateMaskSeparator {
            get {
                return ResourceManager.GetString("es-ES_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string es_ES_DateMaskYear {
            get {
                return ResourceManager.GetString("es-ES_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string fi_FI_DateMaskDay {
            get {
                return ResourceManager.GetString("fi-FI_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.m.yyyy.
        /// </summary>
        public static string fi_FI_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("fi-FI_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do m.
        /// </summary>
        public static string fi_FI_DateMaskMonth {
            get {
                return ResourceManager.GetString("fi-FI_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do .
        /// </summary>
        public static string fi_FI_DateMaskSeparator {
            get {
                return ResourceManager.GetString("fi-FI_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string fi_FI_DateMaskYear {
            get {
                return ResourceManager.GetString("fi-FI_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string fr_BE_DateMaskDay {
            get {
                return ResourceManager.GetString("fr-BE_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string fr_BE_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("fr-BE_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string fr_BE_DateMaskMonth {
            get {
                return ResourceManager.GetString("fr-BE_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string fr_BE_DateMaskSeparator {
            get {
                return ResourceManager.GetString("fr-BE_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string fr_BE_DateMaskYear {
            get {
                return ResourceManager.GetString("fr-BE_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string fr_FR_DateMaskDay {
            get {
                return ResourceManager.GetString("fr-FR_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string fr_FR_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("fr-FR_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string fr_FR_DateMaskMonth {
            get {
                return ResourceManager.GetString("fr-FR_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string fr_FR_DateMaskSeparator {
            get {
                return ResourceManager.GetString("fr-FR_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string fr_FR_DateMaskYear {
            get {
                return ResourceManager.GetString("fr-FR_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string fr_LU_DateMaskDay {
            get {
                return ResourceManager.GetString("fr-LU_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string fr_LU_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("fr-LU_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string fr_LU_DateMaskMonth {
            get {
                return ResourceManager.GetString("fr-LU_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string fr_LU_DateMaskSeparator {
            get {
                return ResourceManager.GetString("fr-LU_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string fr_LU_DateMaskYear {
            get {
                return ResourceManager.GetString("fr-LU_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string hu_HU_DateMaskDay {
            get {
                return ResourceManager.GetString("hu-HU_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do év.hó.nap..
        /// </summary>
        public static string hu_HU_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("hu-HU_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do h.
        /// </summary>
        public static string hu_HU_DateMaskMonth {
            get {
                return ResourceManager.GetString("hu-HU_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string hu_HU_DateMaskSeparator {
            get {
                return ResourceManager.GetString("hu-HU_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do év.
        /// </summary>
        public static string hu_HU_DateMaskYear {
            get {
                return ResourceManager.GetString("hu-HU_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string it_IT_DateMaskDay {
            get {
                return ResourceManager.GetString("it-IT_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string it_IT_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("it-IT_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string it_IT_DateMaskMonth {
            get {
                return ResourceManager.GetString("it-IT_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string it_IT_DateMaskSeparator {
            get {
                return ResourceManager.GetString("it-IT_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string it_IT_DateMaskYear {
            get {
                return ResourceManager.GetString("it-IT_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string nl_BE_DateMaskDay {
            get {
                return ResourceManager.GetString("nl-BE_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string nl_BE_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("nl-BE_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string nl_BE_DateMaskMonth {
            get {
                return ResourceManager.GetString("nl-BE_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string nl_BE_DateMaskSeparator {
            get {
                return ResourceManager.GetString("nl-BE_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string nl_BE_DateMaskYear {
            get {
                return ResourceManager.GetString("nl-BE_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string nl_NL_DateMaskDay {
            get {
                return ResourceManager.GetString("nl-NL_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd/MM/yyyy.
        /// </summary>
        public static string nl_NL_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("nl-NL_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string nl_NL_DateMaskMonth {
            get {
                return ResourceManager.GetString("nl-NL_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string nl_NL_DateMaskSeparator {
            get {
                return ResourceManager.GetString("nl-NL_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string nl_NL_DateMaskYear {
            get {
                return ResourceManager.GetString("nl-NL_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string pl_PL_DateMaskDay {
            get {
                return ResourceManager.GetString("pl-PL_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy-MM-d.
        /// </summary>
        public static string pl_PL_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("pl-PL_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string pl_PL_DateMaskMonth {
            get {
                return ResourceManager.GetString("pl-PL_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do -.
        /// </summary>
        public static string pl_PL_DateMaskSeparator {
            get {
                return ResourceManager.GetString("pl-PL_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string pl_PL_DateMaskYear {
            get {
                return ResourceManager.GetString("pl-PL_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dia.
        /// </summary>
        public static string pt_PT_DateMaskDay {
            get {
                return ResourceManager.GetString("pt-PT_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dia/mês/ano.
        /// </summary>
        public static string pt_PT_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("pt-PT_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do mês.
        /// </summary>
        public static string pt_PT_DateMaskMonth {
            get {
                return ResourceManager.GetString("pt-PT_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do /.
        /// </summary>
        public static string pt_PT_DateMaskSeparator {
            get {
                return ResourceManager.GetString("pt-PT_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ano.
        /// </summary>
        public static string pt_PT_DateMaskYear {
            get {
                return ResourceManager.GetString("pt-PT_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string ro_RO_DateMaskDay {
            get {
                return ResourceManager.GetString("ro-RO_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string ro_RO_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("ro-RO_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do L.
        /// </summary>
        public static string ro_RO_DateMaskMonth {
            get {
                return ResourceManager.GetString("ro-RO_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string ro_RO_DateMaskSeparator {
            get {
                return ResourceManager.GetString("ro-RO_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string ro_RO_DateMaskYear {
            get {
                return ResourceManager.GetString("ro-RO_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string ru_RU_DateMaskDay {
            get {
                return ResourceManager.GetString("ru-RU_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string ru_RU_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("ru-RU_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string ru_RU_DateMaskMonth {
            get {
                return ResourceManager.GetString("ru-RU_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string ru_RU_DateMaskSeparator {
            get {
                return ResourceManager.GetString("ru-RU_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string ru_RU_DateMaskYear {
            get {
                return ResourceManager.GetString("ru-RU_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string sk_SK_DateMaskDay {
            get {
                return ResourceManager.GetString("sk-SK_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.M.yyyy.
        /// </summary>
        public static string sk_SK_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("sk-SK_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string sk_SK_DateMaskMonth {
            get {
                return ResourceManager.GetString("sk-SK_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string sk_SK_DateMaskSeparator {
            get {
                return ResourceManager.GetString("sk-SK_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string sk_SK_DateMaskYear {
            get {
                return ResourceManager.GetString("sk-SK_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string sl_SI_DateMaskDay {
            get {
                return ResourceManager.GetString("sl-SI_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.M.yyyy.
        /// </summary>
        public static string sl_SI_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("sl-SI_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string sl_SI_DateMaskMonth {
            get {
                return ResourceManager.GetString("sl-SI_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string sl_SI_DateMaskSeparator {
            get {
                return ResourceManager.GetString("sl-SI_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string sl_SI_DateMaskYear {
            get {
                return ResourceManager.GetString("sl-SI_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string sr_Latn_RS_DateMaskDay {
            get {
                return ResourceManager.GetString("sr-Latn-RS_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string sr_Latn_RS_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("sr-Latn-RS_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do MM.
        /// </summary>
        public static string sr_Latn_RS_DateMaskMonth {
            get {
                return ResourceManager.GetString("sr-Latn-RS_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string sr_Latn_RS_DateMaskSeparator {
            get {
                return ResourceManager.GetString("sr-Latn-RS_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string sr_Latn_RS_DateMaskYear {
            get {
                return ResourceManager.GetString("sr-Latn-RS_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string sv_SE_DateMaskDay {
            get {
                return ResourceManager.GetString("sv-SE_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do åååå-MM-d.
        /// </summary>
        public static string sv_SE_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("sv-SE_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string sv_SE_DateMaskMonth {
            get {
                return ResourceManager.GetString("sv-SE_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do -.
        /// </summary>
        public static string sv_SE_DateMaskSeparator {
            get {
                return ResourceManager.GetString("sv-SE_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do åååå.
        /// </summary>
        public static string sv_SE_DateMaskYear {
            get {
                return ResourceManager.GetString("sv-SE_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do d.
        /// </summary>
        public static string tr_TR_DateMaskDay {
            get {
                return ResourceManager.GetString("tr-TR_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dd.MM.yyyy.
        /// </summary>
        public static string tr_TR_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("tr-TR_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do M.
        /// </summary>
        public static string tr_TR_DateMaskMonth {
            get {
                return ResourceManager.GetString("tr-TR_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string tr_TR_DateMaskSeparator {
            get {
                return ResourceManager.GetString("tr-TR_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do yyyy.
        /// </summary>
        public static string tr_TR_DateMaskYear {
            get {
                return ResourceManager.GetString("tr-TR_DateMaskYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do д.
        /// </summary>
        public static string uk_UA_DateMaskDay {
            get {
                return ResourceManager.GetString("uk-UA_DateMaskDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do дд.ММ.рррр.
        /// </summary>
        public static string uk_UA_DateMaskFullDMY {
            get {
                return ResourceManager.GetString("uk-UA_DateMaskFullDMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do М.
        /// </summary>
        public static string uk_UA_DateMaskMonth {
            get {
                return ResourceManager.GetString("uk-UA_DateMaskMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do ..
        /// </summary>
        public static string uk_UA_DateMaskSeparator {
            get {
                return ResourceManager.GetString("uk-UA_DateMaskSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do рррр.
        /// </summary>
        public static string uk_UA_DateMaskYear {
            get {
                return ResourceManager.GetString("uk-UA_DateMaskYear", resourceCulture);
            }
        }
    }
}
