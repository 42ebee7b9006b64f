namespace Fenmerex.WP.Common.XCut.Enum
{
    using System.ComponentModel;
    
    /// <summary>
    /// Countries
    /// </summary>
    public enum EnumCountry
    {
        /// <summary>
        /// No_Information_Available
        /// </summary>
        [Description(" ")]
        No_Information_Available = 0,
        /// <summary>
        /// Austria
        /// </summary>
        [Description("A")]
        Austria = 1,
        /// <summary>
        /// Albania
        /// </summary>
        [Description("AL")]
        Albania = 2,
        /// <summary>
        /// Andorra
        /// </summary>
        [Description("AND")]
        Andorra = 3,
        /// <summary>
        /// Armenia
        /// </summary>
        [Description("ARM")]
        Armenia = 4,
        /// <summary>
        /// Azerbaijan
        /// </summary>
        [Description("AZ")]
        Azerbaijan = 5,
        /// <summary>
        /// Belgium
        /// </summary>
        [Description("B")]
        Belguim = 6,
        /// <summary>
        /// Bulgaria
        /// </summary>
        [Description("BG")]
        Bulgaria = 7,
        /// <summary>
        /// BosniaAndHerzegovina
        /// </summary>
        [Description("BIH")]
        Bosnia_and_Herzegovina = 8,
        /// <summary>
        /// Belarus
        /// </summary>
        [Description("BY")]
        Belarus = 9,
        /// <summary>
        /// Switzerland
        /// </summary>
        [Description("CH")]
        Switzerland = 10,
        /// <summary>
        /// Cyprus
        /// </summary>
        [Description("CY")]
        Cyprus = 11,
        /// <summary>
        /// CzechRepublic
        /// </summary>
        [Description("CZ")]
        Czech_Republic = 12,
        /// <summary>
        /// Germany
        /// </summary>
        [Description("D")]
        Germany = 13,
        /// <summary>
        /// Denmark
        /// </summary>
        [Description("DK")]
        Denmark = 14,
        /// <summary>
        /// Spain
        /// </summary>
        [Description("E")]
        Spain = 15,
        /// <summary>
        /// Estonia
        /// </summary>
        [Description("EST")]
        Estonia = 16,
        /// <summary>
        /// France
        /// </summary>
        [Description("F")]
        France = 17,
        /// <summary>
        /// Finland
        /// </summary>
        [Description("FIN")]
        Finland = 18,
        /// <summary>
        /// Liechtenstien
        /// </summary>
        [Description("FL")]
        Liechtenstien = 19,
        /// <summary>
        /// FaeroeIslands
        /// </summary>
        [Description("FR")]
        Faeroe_Islands = 20,
        /// <summary>
        /// UnitedKingdom
        /// </summary>
        [Description("UK")]
        United_Kingdom = 21,
        /// <summary>
        /// Georgia
        /// </summary>
        [Description("GE")]
        Georgia = 22,
        /// <summary>
        /// Greece
        /// </summary>
        [Description("GR")]
        Greece = 23,
        /// <summary>
        /// Hungary
        /// </summary>
        [Description("H")]
        Hungary = 24,
        /// <summary>
        /// Croatia
        /// </summary>
        [Description("HR")]
        Croatia = 25,
        /// <summary>
        /// Italy
        /// </summary>
        [Description("I")]
        Italy = 26,
        /// <summary>
        /// Ireland
        /// </summary>
        [Description("IRL")]
        Ireland = 27,
        /// <summary>
        /// Iceland
        /// </summary>
        [Description("IS")]
        Iceland = 28,
        /// <summary>
        /// Kazakhstan
        /// </summary>
        [Description("KZ")]
        Kazakhstan = 29,
        /// <summary>
        /// Luxembourg
        /// </summary>
        [Description("L")]
        Luxembourg = 30,
        /// <summary>
        /// Lithuania
        /// </summary>
        [Description("LT")]
        Lithuania = 31,
        /// <summary>
        /// Latvia
        /// </summary>
        [Description("LV")]
        Latvia = 32,
        /// <summary>
        /// Malta
        /// </summary>
        [Description("M")]
        Malta = 33,
        /// <summary>
        /// Monaco
        /// </summary>
        [Description("MC")]
        Monaco = 34,
        /// <summary>
        /// RepublicOfMoldova
        /// </summary>
        [Description("MD")]
        Republic_of_Moldova = 35,
        /// <summary>
        /// FormerYugoslavRepublicOfMacedonia
        /// </summary>
        [Description("MK")]
        Macedonia = 36,
        /// <summary>
        /// Norway
        /// </summary>
        [Description("N")]
        Norway = 37,
        /// <summary>
        /// TheNetherlands
        /// </summary>
        [Description("NL")]
        The_Netherlands = 38,
        /// <summary>
        /// Portugal
        /// </summary>
        [Description("P")]
        Portugal = 39,
        /// <summary>
        /// Poland
        /// </summary>
        [Description("PL")]
        Poland = 40,
        /// <summary>
        /// Romania
        /// </summary>
        [Description("RO")]
        Romania = 41,
        /// <summary>
        /// SanMarino
        /// </summary>
        [Description("RSM")]
        San_Marino = 42,
        /// <summary>
        /// RussianFederation
        /// </summary>
        [Description("RUS")]
        Russian_Federation = 43,
        /// <summary>
        /// Sweden
        /// </summary>
        [Description("S")]
        Sweden = 44,
        /// <summary>
        /// SlovakRepublic
        /// </summary>
        [Description("SK")]
        Slovakia = 45,
        /// <summary>
        /// Slovenia
        /// </summary>
        [Description("SLO")]
        Slovenia = 46,
        /// <summary>
        /// Turkmenistan
        /// </summary>
        [Description("TM")]
        Turkmenistan = 47,
        /// <summary>
        /// Turkey
        /// </summary>
        [Description("TR")]
        Turkey = 48,
        /// <summary>
        /// Ukraine
        /// </summary>
        [Description("UA")]
        Ukraine = 49,
        /// <summary>
        /// VaticanCity
        /// </summary>
        [Description("V")]
        Vatican_City = 50,
        /// <summary>
        /// Yugoslavia
        /// </summary>
        [Description("YU")]
        Yugoslavia = 51,
        /// <summary>
        /// Serbia
        /// </summary>
        [Description("SRB")]
        Serbia = 52,
        /// <summary>
        /// No country (5)
        /// </summary>
        [Description("UNK")]
        Unknown53,
        /// <summary>
        /// No country (6)
        /// </summary>
        [Description("UNK")]
        Unknown54,
        /// <summary>
        /// No country (7)
        /// </summary>
        [Description("UNK")]
        Unknown55,
        /// <summary>
        /// No country (8)
        /// </summary>
        [Description("UNK")]
        Unknown56,
        /// <summary>
        /// No country (9)
        /// </summary>
        [Description("UNK")]
        Unknown57,
        /// <summary>
        /// No country (10)
        /// </summary>
        [Description("UNK")]
        Unknown58,
        /// <summary>
        /// No country (11)
        /// </summary>
        [Description("UNK")]
        Unknown59,
        /// <summary>
        /// No country (12)
        /// </summary>
        [Description("UNK")]
        Unknown60,
        /// <summary>
        /// No country (13)
        /// </summary>
        [Description("UNK")]
        Unknown61,
        /// <summary>
        /// No country (14)
        /// </summary>
        [Description("UNK")]
        Unknown62,
        /// <summary>
        /// No country (15)
        /// </summary>
        [Description("UNK")]
        Unknown63,
        /// <summary>
        /// No country (16)
        /// </summary>
        [Description("UNK")]
        Unknown64,
        /// <summary>
        /// No country (17)
        /// </summary>
        [Description("UNK")]
        Unknown65,
        /// <summary>
        /// No country (18)
        /// </summary>
        [Description("UNK")]
        Unknown66,
        /// <summary>
        /// No country (19)
        /// </summary>
        [Description("UNK")]
        Unknown67,
        /// <summary>
        /// No country (20)
        /// </summary>
        [Description("UNK")]
        Unknown68,
        /// <summary>
        /// No country (21)
        /// </summary>
        [Description("UNK")]
        Unknown69,
        /// <summary>
        /// No country (22)
        /// </summary>
        [Description("UNK")]
        Unknown70,
        /// <summary>
        /// No country (23)
        /// </summary>
        [Description("UNK")]
        Unknown71,
        /// <summary>
        /// No country (24)
        /// </summary>
        [Description("UNK")]
        Unknown72,
        /// <summary>
        /// No country (25)
        /// </summary>
        [Description("UNK")]
        Unknown73,
        /// <summary>
        /// No country (26)
        /// </summary>
        [Description("UNK")]
        Unknown74,
        /// <summary>
        /// No country (27)
        /// </summary>
        [Description("UNK")]
        Unknown75,
        /// <summary>
        /// No country (28)
        /// </summary>
        [Description("UNK")]
        Unknown76,
        /// <summary>
        /// No country (29)
        /// </summary>
        [Description("UNK")]
        Unknown77,
        /// <summary>
        /// No country (30)
        /// </summary>
        [Description("UNK")]
        Unknown78,
        /// <summary>
        /// No country (31)
        /// </summary>
        [Description("UNK")]
        Unknown79,
        /// <summary>
        /// No country (32)
        /// </summary>
        [Description("UNK")]
        Unknown80,
        /// <summary>
        /// No country (33)
        /// </summary>
        [Description("UNK")]
        Unknown81,
        /// <summary>
        /// No country (34)
        /// </summary>
        [Description("UNK")]
        Unknown82,
        /// <summary>
        /// No country (35)
        /// </summary>
        [Description("UNK")]
        Unknown83,
        /// <summary>
        /// No country (36)
        /// </summary>
        [Description("UNK")]
        Unknown84,
        /// <summary>
        /// No country (37)
        /// </summary>
        [Description("UNK")]
        Unknown85,
        /// <summary>
        /// No country (38)
        /// </summary>
        [Description("UNK")]
        Unknown86,
        /// <summary>
        /// No country (39)
        /// </summary>
        [Description("UNK")]
        Unknown87,
        /// <summary>
        /// No country (40)
        /// </summary>
        [Description("UNK")]
        Unknown88,
        /// <summary>
        /// No country (41)
        /// </summary>
        [Description("UNK")]
        Unknown89,
        /// <summary>
        /// No country (42)
        /// </summary>
        [Description("UNK")]
        Unknown90,
        /// <summary>
        /// No country (43)
        /// </summary>
        [Description("UNK")]
        Unknown91,
        /// <summary>
        /// No country (44)
        /// </summary>
        [Description("UNK")]
        Unknown92,
        /// <summary>
        /// No country (45)
        /// </summary>
        [Description("UNK")]
        Unknown93,
        /// <summary>
        /// No country (46)
        /// </summary>
        [Description("UNK")]
        Unknown94,
        /// <summary>
        /// No country (47)
        /// </summary>
        [Description("UNK")]
        Unknown95,
        /// <summary>
        /// No country (48)
        /// </summary>
        [Description("UNK")]
        Unknown96,
        /// <summary>
        /// No country (49)
        /// </summary>
        [Description("UNK")]
        Unknown97,
        /// <summary>
        /// No country (50)
        /// </summary>
        [Description("UNK")]
        Unknown98,
        /// <summary>
        /// No country (51)
        /// </summary>
        [Description("UNK")]
        Unknown99,
        /// <summary>
        /// No country (52)
        /// </summary>
        [Description("UNK")]
        Unknown100,
        /// <summary>
        /// No country (53)
        /// </summary>
        [Description("UNK")]
        Unknown101,
        /// <summary>
        /// No country (54)
        /// </summary>
        [Description("UNK")]
        Unknown102,
        /// <summary>
        /// No country (55)
        /// </summary>
        [Description("UNK")]
        Unknown103,
        /// <summary>
        /// No country (56)
        /// </summary>
        [Description("UNK")]
        Unknown104,
        /// <summary>
        /// No country (57)
        /// </summary>
        [Description("UNK")]
        Unknown105,
        /// <summary>
        /// No country (58)
        /// </summary>
        [Description("UNK")]
        Unknown106,
        /// <summary>
        /// No country (59)
        /// </summary>
        [Description("UNK")]
        Unknown107,
        /// <summary>
        /// No country (60)
        /// </summary>
        [Description("UNK")]
        Unknown108,
        /// <summary>
        /// No country (61)
        /// </summary>
        [Description("UNK")]
        Unknown109,
        /// <summary>
        /// No country (62)
        /// </summary>
        [Description("UNK")]
        Unknown110,
        /// <summary>
        /// No country (63)
        /// </summary>
        [Description("UNK")]
        Unknown111,
        /// <summary>
        /// No country (64)
        /// </summary>
        [Description("UNK")]
        Unknown112,
        /// <summary>
        /// No country (65)
        /// </summary>
        [Description("UNK")]
        Unknown113,
        /// <summary>
        /// No country (66)
        /// </summary>
        [Description("UNK")]
        Unknown114,
        /// <summary>
        /// No country (67)
        /// </summary>
        [Description("UNK")]
        Unknown115,
        /// <summary>
        /// No country (68)
        /// </summary>
        [Description("UNK")]
        Unknown116,
        /// <summary>
        /// No country (69)
        /// </summary>
        [Description("UNK")]
        Unknown117,
        /// <summary>
        /// No country (70)
        /// </summary>
        [Description("UNK")]
        Unknown118,
        /// <summary>
        /// No country (71)
        /// </summary>
        [Description("UNK")]
        Unknown119,
        /// <summary>
        /// No country (72)
        /// </summary>
        [Description("UNK")]
        Unknown120,
        /// <summary>
        /// No country (73)
        /// </summary>
        [Description("UNK")]
        Unknown121,
        /// <summary>
        /// No country (74)
        /// </summary>
        [Description("UNK")]
        Unknown122,
        /// <summary>
        /// No country (75)
        /// </summary>
        [Description("UNK")]
        Unknown123,
        /// <summary>
        /// No country (76)
        /// </summary>
        [Description("UNK")]
        Unknown124,
        /// <summary>
        /// No country (77)
        /// </summary>
        [Description("UNK")]
        Unknown125,
        /// <summary>
        /// No country (78)
        /// </summary>
        [Description("UNK")]
        Unknown126,
        /// <summary>
        /// No country (79)
        /// </summary>
        [Description("UNK")]
        Unknown127,
        /// <summary>
        /// No country (80)
        /// </summary>
        [Description("UNK")]
        Unknown128,
        /// <summary>
        /// No country (81)
        /// </summary>
        [Description("UNK")]
        Unknown129,
        /// <summary>
        /// No country (82)
        /// </summary>
        [Description("UNK")]
        Unknown130,
        /// <summary>
        /// No country (83)
        /// </summary>
        [Description("UNK")]
        Unknown131,
        /// <summary>
        /// No country (84)
        /// </summary>
        [Description("UNK")]
        Unknown132,
        /// <summary>
        /// No country (85)
        /// </summary>
        [Description("UNK")]
        Unknown133,
        /// <summary>
        /// No country (86)
        /// </summary>
        [Description("UNK")]
        Unknown134,
        /// <summary>
        /// No country (87)
        /// </summary>
        [Description("UNK")]
        Unknown135,
        /// <summary>
        /// No country (88)
        /// </summary>
        [Description("UNK")]
        Unknown136,
        /// <summary>
        /// No country (89)
        /// </summary>
        [Description("UNK")]
        Unknown137,
        /// <summary>
        /// No country (90)
        /// </summary>
        [Description("UNK")]
        Unknown138,
        /// <summary>
        /// No country (91)
        /// </summary>
        [Description("UNK")]
        Unknown139,
        /// <summary>
        /// No country (92)
        /// </summary>
        [Description("UNK")]
        Unknown140,
        /// <summary>
        /// No country (93)
        /// </summary>
        [Description("UNK")]
        Unknown141,
        /// <summary>
        /// No country (94)
        /// </summary>
        [Description("UNK")]
        Unknown142,
        /// <summary>
        /// No country (95)
        /// </summary>
        [Description("UNK")]
        Unknown143,
        /// <summary>
        /// No country (96)
        /// </summary>
        [Description("UNK")]
        Unknown144,
        /// <summary>
        /// No country (97)
        /// </summary>
        [Description("UNK")]
        Unknown145,
        /// <summary>
        /// No country (98)
        /// </summary>
        [Description("UNK")]
        Unknown146,
        /// <summary>
        /// No country (99)
        /// </summary>
        [Description("UNK")]
        Unknown147,
        /// <summary>
        /// No country (100)
        /// </summary>
        [Description("UNK")]
        Unknown148,
        /// <summary>
        /// No country (101)
        /// </summary>
        [Description("UNK")]
        Unknown149,
        /// <summary>
        /// No country (102)
        /// </summary>
        [Description("UNK")]
        Unknown150,
        /// <summary>
        /// No country (103)
        /// </summary>
        [Description("UNK")]
        Unknown151,
        /// <summary>
        /// No country (104)
        /// </summary>
        [Description("UNK")]
        Unknown152,
        /// <summary>
        /// No country (105)
        /// </summary>
        [Description("UNK")]
        Unknown153,
        /// <summary>
        /// No country (106)
        /// </summary>
        [Description("UNK")]
        Unknown154,
        /// <summary>
        /// No country (107)
        /// </summary>
        [Description("UNK")]
        Unknown155,
        /// <summary>
        /// No country (108)
        /// </summary>
        [Description("UNK")]
        Unknown156,
        /// <summary>
        /// No country (109)
        /// </summary>
        [Description("UNK")]
        Unknown157,
        /// <summary>
        /// No country (110)
        /// </summary>
        [Description("UNK")]
        Unknown158,
        /// <summary>
        /// No country (111)
        /// </summary>
        [Description("UNK")]
        Unknown159,
        /// <summary>
        /// No country (112)
        /// </summary>
        [Description("UNK")]
        Unknown160,
        /// <summary>
        /// No country (113)
        /// </summary>
        [Description("UNK")]
        Unknown161,
        /// <summary>
        /// No country (114)
        /// </summary>
        [Description("UNK")]
        Unknown162,
        /// <summary>
        /// No country (115)
        /// </summary>
        [Description("UNK")]
        Unknown163,
        /// <summary>
        /// No country (116)
        /// </summary>
        [Description("UNK")]
        Unknown164,
        /// <summary>
        /// No country (117)
        /// </summary>
        [Description("UNK")]
        Unknown165,
        /// <summary>
        /// No country (118)
        /// </summary>
        [Description("UNK")]
        Unknown166,
        /// <summary>
        /// No country (119)
        /// </summary>
        [Description("UNK")]
        Unknown167,
        /// <summary>
        /// No country (120)
        /// </summary>
        [Description("UNK")]
        Unknown168,
        /// <summary>
        /// No country (121)
        /// </summary>
        [Description("UNK")]
        Unknown169,
        /// <summary>
        /// No country (122)
        /// </summary>
        [Description("UNK")]
        Unknown170,
        /// <summary>
        /// No country (123)
        /// </summary>
        [Description("UNK")]
        Unknown171,
        /// <summary>
        /// No country (124)
        /// </summary>
        [Description("UNK")]
        Unknown172,
        /// <summary>
        /// No country (125)
        /// </summary>
        [Description("UNK")]
        Unknown173,
        /// <summary>
        /// No country (126)
        /// </summary>
        [Description("UNK")]
        Unknown174,
        /// <summary>
        /// No country (127)
        /// </summary>
        [Description("UNK")]
        Unknown175,
        /// <summary>
        /// No country (128)
        /// </summary>
        [Description("UNK")]
        Unknown176,
        /// <summary>
        /// No country (129)
        /// </summary>
        [Description("UNK")]
        Unknown177,
        /// <summary>
        /// No country (130)
        /// </summary>
        [Description("UNK")]
        Unknown178,
        /// <summary>
        /// No country (131)
        /// </summary>
        [Description("UNK")]
        Unknown179,
        /// <summary>
        /// No country (132)
        /// </summary>
        [Description("UNK")]
        Unknown180,
        /// <summary>
        /// No country (133)
        /// </summary>
        [Description("UNK")]
        Unknown181,
        /// <summary>
        /// No country (134)
        /// </summary>
        [Description("UNK")]
        Unknown182,
        /// <summary>
        /// No country (135)
        /// </summary>
        [Description("UNK")]
        Unknown183,
        /// <summary>
        /// No country (136)
        /// </summary>
        [Description("UNK")]
        Unknown184,
        /// <summary>
        /// No country (137)
        /// </summary>
        [Description("UNK")]
        Unknown185,
        /// <summary>
        /// No country (138)
        /// </summary>
        [Description("UNK")]
        Unknown186,
        /// <summary>
        /// No country (139)
        /// </summary>
        [Description("UNK")]
        Unknown187,
        /// <summary>
        /// No country (140)
        /// </summary>
        [Description("UNK")]
        Unknown188,
        /// <summary>
        /// No country (141)
        /// </summary>
        [Description("UNK")]
        Unknown189,
        /// <summary>
        /// No country (142)
        /// </summary>
        [Description("UNK")]
        Unknown190,
        /// <summary>
        /// No country (143)
        /// </summary>
        [Description("UNK")]
        Unknown191,
        /// <summary>
        /// No country (144)
        /// </summary>
        [Description("UNK")]
        Unknown192,
        /// <summary>
        /// No country (145)
        /// </summary>
        [Description("UNK")]
        Unknown193,
        /// <summary>
        /// No country (146)
        /// </summary>
        [Description("UNK")]
        Unknown194,
        /// <summary>
        /// No country (147)
        /// </summary>
        [Description("UNK")]
        Unknown195,
        /// <summary>
        /// No country (148)
        /// </summary>
        [Description("UNK")]
        Unknown196,
        /// <summary>
        /// No country (149)
        /// </summary>
        [Description("UNK")]
        Unknown197,
        /// <summary>
        /// No country (150)
        /// </summary>
        [Description("UNK")]
        Unknown198,
        /// <summary>
        /// No country (151)
        /// </summary>
        [Description("UNK")]
        Unknown199,
        /// <summary>
        /// No country (152)
        /// </summary>
        [Description("UNK")]
        Unknown200,
        /// <summary>
        /// No country (153)
        /// </summary>
        [Description("UNK")]
        Unknown201,
        /// <summary>
        /// No country (154)
        /// </summary>
        [Description("UNK")]
        Unknown202,
        /// <summary>
        /// No country (155)
        /// </summary>
        [Description("UNK")]
        Unknown203,
        /// <summary>
        /// No country (156)
        /// </summary>
        [Description("UNK")]
        Unknown204,
        /// <summary>
        /// No country (157)
        /// </summary>
        [Description("UNK")]
        Unknown205,
        /// <summary>
        /// No country (158)
        /// </summary>
        [Description("UNK")]
        Unknown206,
        /// <summary>
        /// No country (159)
        /// </summary>
        [Description("UNK")]
        Unknown207,
        /// <summary>
        /// No country (160)
        /// </summary>
        [Description("UNK")]
        Unknown208,
        /// <summary>
        /// No country (161)
        /// </summary>
        [Description("UNK")]
        Unknown209,
        /// <summary>
        /// No country (162)
        /// </summary>
        [Description("UNK")]
        Unknown210,
        /// <summary>
        /// No country (163)
        /// </summary>
        [Description("UNK")]
        Unknown211,
        /// <summary>
        /// No country (164)
        /// </summary>
        [Description("UNK")]
        Unknown212,
        /// <summary>
        /// No country (165)
        /// </summary>
        [Description("UNK")]
        Unknown213,
        /// <summary>
        /// No country (166)
        /// </summary>
        [Description("UNK")]
        Unknown214,
        /// <summary>
        /// No country (167)
        /// </summary>
        [Description("UNK")]
        Unknown215,
        /// <summary>
        /// No country (168)
        /// </summary>
        [Description("UNK")]
        Unknown216,
        /// <summary>
        /// No country (169)
        /// </summary>
        [Description("UNK")]
        Unknown217,
        /// <summary>
        /// No country (170)
        /// </summary>
        [Description("UNK")]
        Unknown218,
        /// <summary>
        /// No country (171)
        /// </summary>
        [Description("UNK")]
        Unknown219,
        /// <summary>
        /// No country (172)
        /// </summary>
        [Description("UNK")]
        Unknown220,
        /// <summary>
        /// No country (173)
        /// </summary>
        [Description("UNK")]
        Unknown221,
        /// <summary>
        /// No country (174)
        /// </summary>
        [Description("UNK")]
        Unknown222,
        /// <summary>
        /// No country (175)
        /// </summary>
        [Description("UNK")]
        Unknown223,
        /// <summary>
        /// No country (176)
        /// </summary>
        [Description("UNK")]
        Unknown224,
        /// <summary>
        /// No country (177)
        /// </summary>
        [Description("UNK")]
        Unknown225,
        /// <summary>
        /// No country (178)
        /// </summary>
        [Description("UNK")]
        Unknown226,
        /// <summary>
        /// No country (179)
        /// </summary>
        [Description("UNK")]
        Unknown227,
        /// <summary>
        /// No country (180)
        /// </summary>
        [Description("UNK")]
        Unknown228,
        /// <summary>
        /// No country (181)
        /// </summary>
        [Description("UNK")]
        Unknown229,
        /// <summary>
        /// No country (182)
        /// </summary>
        [Description("UNK")]
        Unknown230,
        /// <summary>
        /// No country (183)
        /// </summary>
        [Description("UNK")]
        Unknown231,
        /// <summary>
        /// No country (184)
        /// </summary>
        [Description("UNK")]
        Unknown232,
        /// <summary>
        /// No country (185)
        /// </summary>
        [Description("UNK")]
        Unknown233,
        /// <summary>
        /// No country (186)
        /// </summary>
        [Description("UNK")]
        Unknown234,
        /// <summary>
        /// No country (187)
        /// </summary>
        [Description("UNK")]
        Unknown235,
        /// <summary>
        /// No country (188)
        /// </summary>
        [Description("UNK")]
        Unknown236,
        /// <summary>
        /// No country (189)
        /// </summary>
        [Description("UNK")]
        Unknown237,
        /// <summary>
        /// No country (190)
        /// </summary>
        [Description("UNK")]
        Unknown238,
        /// <summary>
        /// No country (191)
        /// </summary>
        [Description("UNK")]
        Unknown239,
        /// <summary>
        /// No country (192)
        /// </summary>
        [Description("UNK")]
        Unknown240,
        /// <summary>
        /// No country (193)
        /// </summary>
        [Description("UNK")]
        Unknown241,
        /// <summary>
        /// No country (194)
        /// </summary>
        [Description("UNK")]
        Unknown242,
        /// <summary>
        /// No country (195)
        /// </summary>
        [Description("UNK")]
        Unknown243,
        /// <summary>
        /// No country (196)
        /// </summary>
        [Description("UNK")]
        Unknown244,
        /// <summary>
        /// No country (197)
        /// </summary>
        [Description("UNK")]
        Unknown245,
        /// <summary>
        /// No country (198)
        /// </summary>
        [Description("UNK")]
        Unknown246,
        /// <summary>
        /// No country (199)
        /// </summary>
        [Description("UNK")]
        Unknown247,
        /// <summary>
        /// No country (200)
        /// </summary>
        [Description("UNK")]
        Unknown248,
        /// <summary>
        /// No country (201)
        /// </summary>
        [Description("UNK")]
        Unknown249,
        /// <summary>
        /// No country (202)
        /// </summary>
        [Description("UNK")]
        Unknown250,
        /// <summary>
        /// No country (203)
        /// </summary>
        [Description("UNK")]
        Unknown251,
        /// <summary>
        /// No country (204)
        /// </summary>
        [Description("UNK")]
        Unknown252,
        /// <summary>
        /// European Community
        /// </summary>
        [Description("EC")]
        European_Community = 253,
        /// <summary>
        /// ROE (No Country record)
        /// </summary>
        [Description("EUR")]
        Rest_of_Europe = 254,
        /// <summary>
        /// Rest Of The World (No Country record)
        /// </summary>
        [Description("WLD")]
        Rest_of_the_World = 255,
    }
}
