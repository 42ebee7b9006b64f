/*
 * Holds the image resource-dictionary paths as string constants, grouped in a nested static class
 * so callers refer to them as ThemeConstants.ImgDicts.Name.
 */
namespace Fenmerex.WP.Common.XCut.Constants
{
	/// <summary>
	/// constants for themes
	/// </summary>
	public static class ThemeConstants
	{
        /// <summary>
        /// Each value follows the pattern "/Images/Folder/Folder", with the folder name repeated as
        /// the last segment. For example, IMG_RES_DICT_T4 is "/Images/T4/T4". These are const, so
        /// their values are copied into referencing assemblies at compile time, and changing one
        /// here means rebuilding those assemblies too.
        /// </summary>
        public static class ImgDicts
        {
            /// <summary>
            /// This is the only entry whose last segment differs in case from its folder:
            /// "ALL_SCREENS" versus "All_Screens".
            /// </summary>
            public const string IMG_RES_DICT_ALL_SCREENS = "/Images/ALL_SCREENS/All_Screens";
            public const string IMG_RES_DICT_Application_Icons = "/Images/Application_Icons/Application_Icons";
            public const string IMG_RES_DICT_BenchTest = "/Images/BenchTest/BenchTest";
            public const string IMG_RES_DICT_Icons = "/Images/Icons/Icons";
            public const string IMG_RES_DICT_widgets = "/Images/widgets/widgets";
            /// <summary>
            /// The numbered sets run T4 to T6 and then T9 to T21, with no T7 or T8 entries.
            /// </summary>
            public const string IMG_RES_DICT_T4 = "/Images/T4/T4";
            public const string IMG_RES_DICT_T5 = "/Images/T5/T5";
            public const string IMG_RES_DICT_T6 = "/Images/T6/T6";
            public const string IMG_RES_DICT_T9 = "/Images/T9/T9";
            public const string IMG_RES_DICT_T10 = "/Images/T10/T10";
            public const string IMG_RES_DICT_T11 = "/Images/T11/T11";
            public const string IMG_RES_DICT_T12 = "/Images/T12/T12";
            public const string IMG_RES_DICT_T13 = "/Images/T13/T13";
            public const string IMG_RES_DICT_T14 = "/Images/T14/T14";
            public const string IMG_RES_DICT_T15 = "/Images/T15/T15";
            public const string IMG_RES_DICT_T16 = "/Images/T16/T16";
            public const string IMG_RES_DICT_T17 = "/Images/T17/T17";
            public const string IMG_RES_DICT_T18 = "/Images/T18/T18";
            public const string IMG_RES_DICT_T19 = "/Images/T19/T19";
            public const string IMG_RES_DICT_T20 = "/Images/T20/T20";
            public const string IMG_RES_DICT_T21 = "/Images/T21/T21";
        }
    }
}
