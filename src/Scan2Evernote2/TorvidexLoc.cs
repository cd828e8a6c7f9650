namespace Scan2Evernote2
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    /// <summary>
    /// Single shared holder of the loaded language files, the current locale and the search key
    /// found for that locale.
    /// </summary>
    public class TorvidexLoc
    {
        /// <summary>
        /// Created on first access. The constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static TorvidexLoc Instance
        {
            get
            {
                if (_theLoc == null)
                { _theLoc = new TorvidexLoc(); }

                return _theLoc;
            }
        }

        // font style and size management 
        public string FontStyle 
        { 
            get
            {
                const string default_style = "MS Sans Serif";

                // The translation of the key "MS Sans Serif/8" is expected as "face/size". For
                // example, "Arial/10" gives "Arial". With no translation, Loc returns the key
                // itself, which yields the same default.
                string fontSetting = TorvidexLoc.Instance.Loc("MS Sans Serif/8");
                string[] fontParts = fontSetting.Split(new Char[] { '/' });
                if (fontParts.Length == 2)
                {
                    return fontParts[0];
                }
                else
                {
                    return default_style;
                }
            }
        }
        public int FontSize
        { 
            get
            {
                const int default_size = 8;

                string fontSetting = TorvidexLoc.Instance.Loc("MS Sans Serif/8");
                string[] fontParts = fontSetting.Split(new Char[] { '/' });
                if (fontParts.Length == 2)
                {
                    // int.Parse throws FormatException when the part after '/' is not an integer.
                    // Any '~' suffix has already been cut off by Loc.
                    return int.Parse(fontParts[1]); 
                }
                else
                {
                    return default_size;
                }
            }
        }

        /// <summary>
        /// Gets standard  lcid
        /// </summary>
        /// <param name="lcid"></param>
        /// <returns></returns>
        public static int GetStandardLCID(int lcid)
        {
            // The low 10 bits (1023 = 0x3FF) of an LCID hold the primary language. Every variant
            // of a listed language maps to one chosen LCID. For example, German_Swiss 2055 & 1023
            // = 7, which matches German_Standard, so 1031 is returned. Unlisted languages are
            // returned unchanged, for example Japanese 1041.
            int wkLCID = lcid;
            int mainLcid = lcid & 1023;
            if (mainLcid == ((int)LCID.English_UnitedStates & 1023))
            {
                wkLCID = (int)LCID.English_UnitedStates;
            }
            else if (mainLcid == ((int)LCID.Dutch_Standard & 1023))
            {
                wkLCID = (int)LCID.Dutch_Standard;
            }
            else if (mainLcid == ((int)LCID.Italian_Standard & 1023))
            {
                wkLCID = (int)LCID.Italian_Standard;
            }
            else if (mainLcid == ((int)LCID.German_Standard & 1023))
            {
                wkLCID = (int)LCID.German_Standard;
            }
            else if (mainLcid == ((int)LCID.French_Standard & 1023))
            {
                wkLCID = (int)LCID.French_Standard;
            }
            else if (mainLcid == ((int)LCID.Spanish_TraditionalSort & 1023))
            {
                // All Spanish variants map to TraditionalSort 1034. For example, Spanish_Mexican
                // 2058 & 1023 = 10.
                wkLCID = (int)LCID.Spanish_TraditionalSort;
            }
            else if (mainLcid == ((int)LCID.Swedish & 1023))
            {
                wkLCID = (int)LCID.Swedish;
            }
            else if (mainLcid == ((int)LCID.Portuguese_Brazil & 1023))
            {
                wkLCID = (int)LCID.Portuguese_Brazil;
            }
            else if (mainLcid == ((int)LCID.Korean & 1023))
            {
                wkLCID = (int)LCID.Korean;
            }
            else if (mainLcid == ((int)LCID.Romanian & 1023))
            {
                wkLCID = (int)LCID.Romanian;
            }
            return wkLCID;
        }

        public string CountryCode
        {
            get
            {
                // The lookup is by primary language only. For example, English_UnitedKingdom 2057
                // & 0x3FF = 9 gives "EN".
                int parentLcid = _Locale & 0x3FF;
                // Writes a log entry on every read of this property.
                WriteLog.Log("parentLcid={0}", parentLcid);
                switch (parentLcid)
                { 
                    case (int)TorvidexLoc.LCID.Japanese & 0x3FF:
                        return "JP";    //Japanese

                    case (int)TorvidexLoc.LCID.Russian & 0x3FF:
                        return "RU";    //Russian

                    case (int)TorvidexLoc.LCID.Korean & 0x3FF:
                        return "KR";    //Koren

                    case (int)TorvidexLoc.LCID.English_UnitedStates & 0x3FF:
                        return "EN";    //English

                    case (int)TorvidexLoc.LCID.Dutch_Standard & 0x3FF:
                        return "DU";    //Dutch

                    case (int)TorvidexLoc.LCID.Italian_Standard & 0x3FF:
                        return "IT";    //Italian

                    case (int)TorvidexLoc.LCID.German_Standard & 0x3FF:
                        return "GE";    //German

                    case (int)TorvidexLoc.LCID.French_Standard & 0x3FF:
                        return "FR";    //French

                    // Every Spanish locale shares primary language 0x0A, so all of them give "SP",
                    // not just ModernSort.
                    case (int)TorvidexLoc.LCID.Spanish_ModernSort & 0x3FF:
                        return "SP";    //Spanish

                    case (int)TorvidexLoc.LCID.Chinese_PRC & 0x3FF:
                        // Chinese_Taiwan & 0x3FF equals this label, and case labels must be
                        // distinct, so the exact locale is tested here instead. Hong Kong 3076 and
                        // Singapore 4100 fall through to "EN".
                        if (_Locale == (int)TorvidexLoc.LCID.Chinese_Taiwan)
                        { return "Tra"; }   // Chinese(TW)
                        if (_Locale == (int)TorvidexLoc.LCID.Chinese_PRC)
                        { return "Sim"; }   // Chinese(CH)
                        return "EN";

                    case (int)TorvidexLoc.LCID.Turkish & 0x3FF:
                        return "TR";    //Turkish

                    default: return "EN";   //English
                }
            }
        }

        /// <summary>
        /// Windows LCIDs. Bits 0 to 9 hold the primary language and bits 10 and up hold the
        /// sublanguage. For example, 0x0C0A is sublanguage 3 of primary language 0x0A.
        /// </summary>
        public enum LCID : int  //New Ver2.11.2.0
        {
            // (全言語 追加)WindowsのLCID定義値
            Arabic_SaudiArabia = 1025,      // 0x0401  Arabic - Saudi Arabia
            Arabic_Iraq = 2049,             // 0x0801  Arabic - Iraq
            Arabic_Egypt = 3073,            // 0x0C01  Arabic - Egypt
            Arabic_Libya = 4097,            // 0x1001  Arabic - Libya
            Arabic_Algeria = 5121,          // 0x1401  Arabic - Algeria
            Arabic_Morocco = 6145,          // 0x1801  Arabic - Morocco
            Arabic_Tunisia = 7169,          // 0x1C01  Arabic - Tunisia
            Arabic_Oman = 8193,             // 0x2001  Arabic - Oman
            Arabic_Yemen = 9217,            // 0x2401  Arabic - Yemen
            Arabic_Syria = 10241,           // 0x2801  Arabic - Syria
            Arabic_Jordan = 11265,          // 0x2C01  Arabic - Jordan
            Arabic_Lebanon = 12289,         // 0x3001  Arabic - Lebanon
            Arabic_Kuwait = 13313,          // 0x3401  Arabic - Kuwait
            Arabic_UAE = 14337,             // 0x3801  Arabic - U.A.E.
            Arabic_Bahrain = 15361,         // 0x3C01  Arabic - Bahrain
            Arabic_Qatar = 16385,           // 0x4001  Arabic - Qatar

            Bulgarian = 1026,               // 0x0402  Bulgarian

            Catalan = 1027,                 // 0x0403  Catalan

            Chinese_Taiwan = 1028,          // 0x0404  Chinese - Taiwan
            Chinese_PRC = 2052,             // 0x0804  Chinese - PRC
            Chinese_HongKong = 3076,        // 0x0C04  Chinese - Hong Kong SAR
            Chinese_Singapore = 4100,       // 0x1004  Chinese - Singapore

            Czech = 1029,                   // 0x0405  Czech

            Danish = 1030,                  // 0x0406  Danish

            German_Standard = 1031,         // 0x0407  German - Standard German
            German_Swiss = 2055,            // 0x0807  German - Swiss
            German_Austrian = 3079,         // 0x0C07  German - Austrian
            German_Luxembourg = 4103,       // 0x1007  German - Luxembourg
            German_Liechtenstein = 5127,    // 0x1407  German - Liechtenstein

            Greek = 1032,                   // 0x0408  Greek

            English_UnitedStates = 1033,    // 0x0409  English - United States
            English_UnitedKingdom = 2057,   // 0x0809  English - United Kingdom
            English_Australian = 3081,      // 0x0C09  English - Australian
            English_Canadian = 4105,        // 0x1009  English - Canadian
            English_NewZealand = 5129,      // 0x1409  English - New Zealand
            English_Ireland = 6153,         // 0x1809  English - Ireland
            English_SouthAfrica = 7177,     // 0x1C09  English - South Africa
            English_Jamaica = 8201,         // 0x2009  English - Jamaica
            English_Caribbean = 9225,       // 0x2409  English - Caribbean
            English_Belize = 10249,         // 0x2809  English - Belize
            English_Trinidad = 11273,       // 0x2C09  English - Trinidad

            Spanish_TraditionalSort = 1034, // 0x040A  Spanish - Traditional Sort
            Spanish_Mexican = 2058,         // 0x080A  Spanish - Mexican
            Spanish_ModernSort = 3082,      // 0x0C0A  Spanish - Modern Sort
            Spanish_Guatemala = 4106,       // 0x100A  Spanish - Guatemala
            Spanish_CostaRica = 5130,       // 0x140A  Spanish - Costa Rica
            Spanish_Panama = 6154,          // 0x180A  Spanish - Panama
            Spanish_DominicanRepublic = 7178,   // 0x1C0A  Spanish - Dominican Republic
            Spanish_Venezuela = 8202,       // 0x200A  Spanish - Venezuela
            Spanish_Colombia = 9226,        // 0x240A  Spanish - Colombia
            Spanish_Peru = 10250,           // 0x280A  Spanish - Peru
            Spanish_Argentina = 11274,      // 0x2C0A  Spanish - Argentina
            Spanish_Ecuador = 12298,        // 0x300A  Spanish - Ecuador
            Spanish_Chile = 13322,          // 0x340A  Spanish - Chile
            Spanish_Uruguay = 14346,        // 0x380A  Spanish - Uruguay
            Spanish_Paraguay = 15370,       // 0x3C0A  Spanish - Paraguay
            Spanish_Bolivia = 16394,        // 0x400A  Spanish - Bolivia
            Spanish_ElSalvador = 17418,     // 0x440A  Spanish - El Salvador
            Spanish_Honduras = 18442,       // 0x480A  Spanish - Honduras
            Spanish_Nicaragua = 19466,      // 0x4C0A  Spanish - Nicaragua
            Spanish_PuertoRico = 20490,     // 0x500A  Spanish - Puerto Rico

            Finnish = 1035,                 // 0x040B  Finnish

            French_Standard = 1036,         // 0x040C  French - Standard French
            French_Belgian = 2060,          // 0x080C  French - Belgian
            French_Canadian = 3084,         // 0x0C0C  French - Canadian
            French_Swiss = 4108,            // 0x100C  French - Swiss
            French_Luxembourg = 5132,       // 0x140C  French - Luxembourg

            Hebrew = 1037,                  // 0x040D  Hebrew

            Hungarian = 1038,               // 0x040E  Hungarian

            Icelandic = 1039,               // 0x040F  Icelandic

            Italian_Standard = 1040,        // 0x0410  Italian - Standard Italian
            Italian_Swiss = 2064,           // 0x0810  Italian - Swiss

            Japanese = 1041,                // 0x0411  Japanese

            Korean = 1042,                  // 0x0412  Korean
            Korean_Johab = 2066,            // 0x0812  Korean - Johab

            Dutch_Standard = 1043,          // 0x0413  Dutch - Standard Dutch
            Dutch_Belgian = 2067,           // 0x0813  Dutch - Belgian

            Norwegian_Bokmal = 1044,        // 0x0414  Norwegian - Bokmal
            Norwegian_Nynorsk = 2068,       // 0x0814  Norwegian - Nynorsk

            Polish = 1045,                  // 0x0415  Polish

            Portuguese_Brazil = 1046,       // 0x0416  Portuguese - Brazil
            Portuguese_Portugal = 2070,     // 0x0816  Portuguese - Portugal

            Romanian = 1048,                // 0x0418  Romanian

            Russian = 1049,                 // 0x0419  Russian

            Croatian = 1050,                // 0x041A  Croatian

            Serbian_Latin = 2074,           // 0x081A  Serbian - Latin
            Serbian_Cyrillic = 3098,        // 0x0C1A  Serbian - Cyrillic

            Slovak = 1051,                  // 0x041B  Slovak

            Albanian = 1052,                // 0x041C  Albanian

            Swedish = 1053,                 // 0x041D  Swedish
            Swedish_Finland = 2077,         // 0x081D  Swedish - Finland (追加 Ver2.11.1.0)

            Thai = 1054,                    // 0x041E  Thai

            Turkish = 1055,                 // 0x041F  Turkish

            Indonesian = 1057,              // 0x0421  Indonesian

            Ukrainian = 1058,               // 0x0422  Ukrainian

            Belarusian = 1059,              // 0x0423  Belarusian

            Slovenian = 1060,               // 0x0424  Slovenian

            Estonian = 1061,                // 0x0425  Estonian

            Latvian = 1062,                 // 0x0426  Latvian

            Lithuanian = 1063,              // 0x0427  Lithuanian

            Farsi = 1065,                   // 0x0429  Farsi

            Vietnamese = 1066,              // 0x042A  Vietnamese

            Basque = 1069,                  // 0x042D  Basque

            Afrikaans = 1078,               // 0x0436  Afrikaans

            Faeroese = 1080,                // 0x0438  Faeroese
        }

        #region Fields

        /// <summary>
        /// Empty means no header line matched the current locale, and Loc then returns keys as
        /// given.
        /// </summary>
        private string _SearchKey = string.Empty;
        /// <summary>
        /// Full text of each loaded file, searched in the order the files were added.
        /// </summary>
        private List<string> _LocSourceList = new List<string>();

        #endregion

        #region Constructor

        private TorvidexLoc()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting the locale re-runs the search, so the key always follows the latest locale.
        /// Files added later trigger the search again.
        /// </summary>
        public int Locale
        {
            set
            {
                _Locale = value;
                FindSearchKey();
            }
            get { return _Locale; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A missing file is silently skipped. FileShare.ReadWrite lets the file be read while
        /// another process has it open for writing.
        /// </summary>
        public void AddLocalizeSrc(String filepath)
        {
            if (!File.Exists(filepath))
            { return; }

            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader reader = new StreamReader(fs))
                {
                    string src = reader.ReadToEnd();
                    _LocSourceList.Add(src);
                }
            }

            FindSearchKey();
        }

        /// <summary>
        /// _SearchKey keeps its old value until FindSearchKey runs again. With no sources, Loc
        /// simply returns its input.
        /// </summary>
        public void ClearLocalizeSrc()
        {
            _LocSourceList.Clear();
        }

        /// <summary>
        /// Each file starts with a header of "&lt;lcid&gt;=&lt;key&gt;" lines ended by the first
        /// empty line. The first file whose header matches wins. When no file matches, the key is
        /// empty.
        /// </summary>
        public void FindSearchKey()
        {
            // Search respective language data block
            foreach (string src in _LocSourceList)
            {
                using (StringReader reader = new StringReader(src))
                {
                    while (reader.Peek() > -1)
                    {
                        string str = reader.ReadLine();
                        // An empty line ends the header, so lines after it are never taken as
                        // locale entries.
                        if (str == string.Empty)
                        {
                            break;
                        }
                        // This is a prefix test on the decimal locale. The first header line
                        // starting with those digits is taken. A line without '=' makes IndexOf
                        // return -1, and the whole line is used.
                        if (str.StartsWith(_Locale.ToString()))
                        {
                            _SearchKey = str.Substring(str.IndexOf('=') + 1);
                            return;
                        }
                    }
                }
            }
            _SearchKey = string.Empty;
        }

        /// <summary>
        /// Finds the line "English=&lt;str&gt;", then takes the first later line starting with the
        /// search key, up to the next empty line. For example, with key "NL", the lines
        /// "English=Cancel" and "NL=Annuleren" give "Annuleren".
        /// </summary>
        public string Loc(string str)
        {
            string retString = str;

            if (_SearchKey != string.Empty)
            {
                string searchword = "English=" + str;

                // The search runs through every file without stopping, so a later file with the
                // same term overrides an earlier one.
                foreach (string src in _LocSourceList)
                {
                    using (StringReader reader = new StringReader(src))
                    {
                        // Search respective terms with the search key found
                        bool found = false;
                        while (reader.Peek() > -1)
                        {
                            string str1 = reader.ReadLine();
                            // Lines starting with ':' are skipped everywhere and do not end a
                            // block.
                            if (!str1.StartsWith(":"))
                            {
                                if (!found)
                                {
                                    // Only the first "English=" match in each file counts, since
                                    // the first empty line after it ends that file's search.
                                    if (str1 == searchword)
                                    {
                                        found = true;
                                    }
                                }
                                else
                                {
                                    if (str1 == string.Empty)
                                    {
                                        break;
                                    }
                                    // This is a prefix test, and the text after the first '=' is
                                    // returned.
                                    if (str1.StartsWith(_SearchKey))
                                    {
                                        retString = str1.Substring(str1.IndexOf('=') + 1);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Everything from the last '~' on is dropped, even when nothing was translated. This
            // lets entries such as "Open~1" and "Open~2" stay distinct keys while both show
            // "Open".
            if (retString.Contains("~"))
            {
                retString = retString.Substring(0, retString.LastIndexOf('~'));
            }
            return retString;
        }
        #endregion

        #region Fields

        private static TorvidexLoc _theLoc;
        private int _Locale;

        #endregion
    }
}
