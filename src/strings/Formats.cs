/*
 * Shared line endings and composite or numeric format strings for string.Format and ToString,
 * shaped for times, counts, percentages and sized rich-text labels. Being const, each value is
 * compiled into every caller, so changing one needs those callers rebuilt.
 */
namespace jalnemex.strategy.strings {
    public static class Formats {
        public const string CRLF = "\r\n";
        public const string LF = "\n";
        public const string CR = "\r";
        /// <summary>
        /// Zero-pads integers to two digits, so 5, 7 and 9 give 05:07:09; the D specifier throws
        /// FormatException for non-integer arguments such as float.
        /// </summary>
        public const string _0_CLND2__CLN_1_CLND2__CLN_2_CLND2_ = "{0:D2}:{1:D2}:{2:D2}";
        public const string F0 = "F0";
        public const string F2 = "F2";
        /// <summary>
        /// The custom 00 pattern pads and rounds, so it also takes floating values: 5.6 gives 06.
        /// </summary>
        public const string _0_CLN00__CLN_1_CLN00__CLN_2_CLN00_ = "{0:00}:{1:00}:{2:00}";
        public const string D = "D";
        /// <summary>
        /// Group separators with no decimals: 1234567 gives 1,234,567 under an English culture.
        /// </summary>
        public const string _0_CLNN_0_ = "{0:n0}";
        public const string G = "G";
        /// <summary>
        /// Lower-case n2 is the same number format as N2, two decimals with group separators.
        /// </summary>
        public const string N2 = "n2";
        public const string _0_CLND2__CLN_1_CLND2_ = "{0:D2}:{1:D2}";
        public const string D2 = "D2";
        public const string _CLN = ":";
        public const string _0__SIZE42_1__SIZE = "{0} <size=32>{1}</size>";
        public const string _0__SIZE26_1__SIZE = "{0} <size=26>{1}</size>";
        public const string _0__SIZE18_1__SIZE = "{0} <size=18>{1}</size>";
        public const string SIZE18_0__SIZE_1_ = "<size=18>{0}</size>{1}";
        public const string _0__SIZE46_1__SIZE = "{0} <size=46>{1}</size>";
        /// <summary>
        /// Holds a literal newline and percent sign: Gold and 40 give Gold and a colon, a line
        /// break, then a size-32 span holding 40%.
        /// </summary>
        public const string _0__CLN_NSIZE32_1__SIZE = "{0}:\n<size=32>{1}%</size>";
        public const string _0__SIZE23_1__SIZE = "{0} <size=23>{1}</size>";
        public const string _0__SLASH_1_ = "{0}/{1}";
        public const string _0_PERCENT = "{0}%";
        public const string _0_CLN_1_ = "{0}:{1}";
        public const string _0_DOT_1_ = "{0}.{1}";
        public const string _0_ = "{0}";
        public const string PLUS_0_ = "+{0}";
        public const string _0__PLUS = "{0}+";
        public const string _0_SPACE_1_ = "{0} {1}";
        public const string _0_SPACE_1_QUESTION = "{0} {1}?";
        public const string SIZE37_0__SIZE = "<size=37>{0}</size>";
        public const string _0____1__ = "{0} ({1})";
        /// <summary>
        /// The 0 pattern rounds to a whole number before the unit text, so 2.6 and h give 3h.
        /// </summary>
        public const string _0_CLN0__1_ = "{0:0}{1}";
        public const string _0_CLN0__1__CLN_2_CLN0__3_ = "{0:0}{1} {2:0}{3}";
        public const string X_0_ = "x{0}";
        public const string _0___PLUS___1_ = "{0} + {1}";
        public const string _0___AMP___1_ = "{0} & {1}";
        public const string _0__1_ = "{0}{1}";
        public const string _0__SIZE23__1__2__SIZE = "{0} <size=23>({1} {2})</size>";
        public const string _0__SIZE20__1__2__SIZE = "{0} <size=20>({1} {2})</size>";
        public const string HTTP_CLN_SLASH_SLASH_0 = "http://{0}";
        /// <summary>
        /// Doubled braces are literal braces, so 7 gives 7 wrapped in braces.
        /// </summary>
        public const string ___0___ = "{{{0}}}";
        public const string _0___DASH___1_ = "{0} - {1}";
        public const string DASH___0_ = "-{0}";
        public const string _0___1___2_ = "{0} {1} {2}";
        public const string _0___1___2___3_ = "{0} {1} {2} {3}";
        public const string _0___1___2___3__4_ = "{0} {1} {2} {3} {4}";
        public const string LTbrGTLTbGT_0_LTSLSHbGT = "<br><b>{0}</b>";
        public const string _0_COMMA_1_ = "{0},{1}";
    }
}
