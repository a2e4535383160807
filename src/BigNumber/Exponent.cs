/*
 * Maps a power of ten to a display suffix for large numbers. The Exponents table has one entry for
 * each multiple of 3 from 0 to 309, in ascending order, so an entry's position is its digits
 * divided by 3. GetExponent turns any exponent into an entry by that division and caps it at the
 * last entry. Value.ValueString indexes the same table the same way to pick the abbreviation it
 * appends to a formatted mantissa. Adding, removing or reordering entries would break that
 * position-to-digits mapping for both callers. ExponentMax equals the digits of the last entry and
 * marks the range GetExponent accepts without logging an error.
 */
using UnityEngine;

namespace BraraNex.BigNumber
{
    /// <summary>
    /// Has only a constant, a nested struct and static members, so it is used without creating an
    /// instance.
    /// </summary>
    public class Exponent
    {
        // 指数最大值
        public const int ExponentMax = 309;
        // 指数单位的内部结构
        public struct ExponentName
        {
            // 该值的10的幂数
            public readonly int digits;
            /// <summary>
            /// Short suffix such as "K" or "Qt", which Value.ValueString appends directly after the
            /// formatted mantissa, as in "1,235K".
            /// </summary>
            public readonly string abbr;
            /// <summary>
            /// Full English name of the power, for example "Million" for digits 6.
            /// </summary>
            public readonly string name;
 
            // 创建一个新的指数，并附带所有数据
            public ExponentName(int digits, string abbr, string name)
            {
                // All three fields are readonly, so this constructor is the only place an entry's
                // data is set, and an entry's fields cannot change afterwards.
                this.digits = digits;
                this.abbr = abbr;
                this.name = name;
            }
        }
        
        // 我们要展示的所有指数，便于控制访问
        public static ExponentName [ ] Exponents = {
            new ExponentName ( 0, string.Empty, string.Empty ),
            new ExponentName ( 3, "K", "Thousand" ),
            new ExponentName ( 6, "M", "Million" ),
            new ExponentName ( 9, "B", "Billion" ),
            new ExponentName ( 12, "T", "Trillion" ),
            new ExponentName ( 15, "Qt", "Quadrillion" ),
            new ExponentName ( 18, "Qn", "Quintillion" ),
            new ExponentName ( 21, "Sx", "Sextillion" ),
            new ExponentName ( 24, "Sp", "Septillion" ),
            new ExponentName ( 27, "Oc", "Octillion" ),
            new ExponentName ( 30, "No", "Nonillion" ),
            new ExponentName ( 33, "Dc", "Decillion" ),
            new ExponentName ( 36, "Und", "Undecillion" ),
            new ExponentName ( 39, "Dud", "Duodecillion" ),
            new ExponentName ( 42, "Trd", "Tredecillion" ),
            new ExponentName ( 45, "Qtd", "Quattuordecillion" ),
            new ExponentName ( 48, "Qnd", "Quindecillion" ),
            new ExponentName ( 51, "Sxd", "Sexdecillion" ),
            new ExponentName ( 54, "Spd", "Septendecillion" ),
            new ExponentName ( 57, "Ocd", "Octodecillion" ),
            new ExponentName ( 60, "Nod", "Novendecillion" ),
            new ExponentName ( 63, "Vig", "Vigintillion" ),
            new ExponentName ( 66, "Unv", "Unvigintillion" ),
            new ExponentName ( 69, "Duv", "Duovigintillion" ),
            new ExponentName ( 72, "Trv", "Trevigintillion" ),
            new ExponentName ( 75, "Qtv", "Quattuorvigintillion" ),
            new ExponentName ( 78, "Qnv", "Quinquavigintillion" ),
            new ExponentName ( 81, "Sxv", "Sexvigintillion" ),
            new ExponentName ( 84, "Spv", "Septemvigintillion" ),
            new ExponentName ( 87, "Ocv", "Octovigintillion" ),
            new ExponentName ( 90, "Nov", "Novemvigintillion" ),
            new ExponentName ( 93, "Trg", "Trigintillion" ),
            new ExponentName ( 96, "Unt", "Untrigintillion" ),
            new ExponentName ( 99, "Dut", "Duotrigintillion" ),
            new ExponentName ( 102, "Trt", "Tretrigintillion" ),
            new ExponentName ( 105, "Qtt", "Quattuortrigintillion" ),
            new ExponentName ( 108, "Qnt", "Quinquatrigintillion" ),
            new ExponentName ( 111, "Sxt", "Sextrigintillion" ),
            new ExponentName ( 114, "Spt", "Septentrigintillion" ),
            new ExponentName ( 117, "Oct", "Octotrigintillion" ),
            new ExponentName ( 120, "Nvt", "Noventrigintillion" ),
            new ExponentName ( 123, "Qug", "Quadragintillion" ),
            new ExponentName ( 126, "Unq", "Unquadragintillion" ),
            new ExponentName ( 129, "Duq", "Duoquadragintillion" ),
            new ExponentName ( 132, "Trq", "Trequadragintillion" ),
            new ExponentName ( 135, "Qtq", "Quattuorquadragintillion" ),
            new ExponentName ( 138, "Qnq", "Quinquaquadragintillion" ),
            new ExponentName ( 141, "Sxq", "Sexquadragintillion" ),
            new ExponentName ( 144, "Spq", "Septenquadragintillion" ),
            new ExponentName ( 147, "Ocq", "Octoquadragintillion" ),
            new ExponentName ( 150, "Nvq", "Novenquadragintillion" ),
            new ExponentName ( 153, "Qng", "Quinquagintillion" ),
            new ExponentName ( 156, "Unu", "Unquinquagintillion" ),
            new ExponentName ( 159, "Duu", "Duoquinquagintillion" ),
            new ExponentName ( 162, "Tru", "Trequinquagintillion" ),
            new ExponentName ( 165, "Qtu", "Quattuorquinquagintillion" ),
            new ExponentName ( 168, "Qnu", "Quinquaquinquagintillion" ),
            new ExponentName ( 171, "Sxu", "Sexquinquagintillion" ),
            new ExponentName ( 174, "Spu", "Septenquinquagintillion" ),
            new ExponentName ( 177, "Ocu", "Octoquinquagintillion" ),
            new ExponentName ( 180, "Nvu", "Novenquinquagintillion" ),
            new ExponentName ( 183, "Sxg", "Sexagintillion" ),
            new ExponentName ( 186, "Uns", "Unsexagintillion" ),
            new ExponentName ( 189, "Dus", "Duosexagintillio" ),
            new ExponentName ( 192, "Trs", "Tresexagintillion" ),
            new ExponentName ( 195, "Qts", "Quattuorsexagintillion" ),
            new ExponentName ( 198, "Qns", "Quinquasexagintillion" ),
            new ExponentName ( 201, "Sxs", "Sexsexagintillion" ),
            new ExponentName ( 204, "Sps", "Septensexagintillion" ),
            new ExponentName ( 207, "Ocs", "Octosexagintillion" ),
            new ExponentName ( 210, "Nvs", "Novensexagintillion" ),
            new ExponentName ( 213, "Seg", "Septuagintillion" ),
            new ExponentName ( 216, "Unp", "Unseptuagintillion" ),
            new ExponentName ( 219, "Dup", "Duoseptuagintillion" ),
            new ExponentName ( 222, "Trp", "Treseptuagintillion" ),
            new ExponentName ( 225, "Qtp", "Quattuorseptuagintillion" ),
            new ExponentName ( 228, "Qnp", "Quinquaseptuagintillion" ),
            new ExponentName ( 231, "Sxp", "Sexseptuagintillion" ),
            new ExponentName ( 234, "Spp", "Septenseptuagintillion" ),
            new ExponentName ( 237, "Ocp", "Octoseptuagintillion" ),
            new ExponentName ( 240, "Nvp", "Novenseptuagintillion" ),
            new ExponentName ( 243, "Ocg", "Octogintillion" ),
            new ExponentName ( 246, "Uno", "Unoctogintillion" ),
            new ExponentName ( 249, "Duo", "Duooctogintillion" ),
            new ExponentName ( 252, "Tro", "Treoctogintillion" ),
            new ExponentName ( 255, "Qto", "Quattuoroctogintillion" ),
            new ExponentName ( 258, "Qno", "Quinquaoctogintillion" ),
            new ExponentName ( 261, "Sxo", "Sexoctogintillion" ),
            new ExponentName ( 264, "Spo", "Septenoctogintillion" ),
            new ExponentName ( 267, "Oco", "Octooctogintillion" ),
            new ExponentName ( 270, "Nvo", "Novenoctogintillion" ),
            new ExponentName ( 273, "Nog", "Nonagintillion" ),
            new ExponentName ( 276, "Unn", "Unnonagintillion" ),
            new ExponentName ( 279, "Dun", "Duononagintillion" ),
            new ExponentName ( 282, "Trn", "Trenonagintillion" ),
            new ExponentName ( 285, "Qtn", "Quattuornonagintillion" ),
            new ExponentName ( 288, "Qnn", "Quinquanonagintillion" ),
            new ExponentName ( 291, "Sxn", "Sexnonagintillion" ),
            new ExponentName ( 294, "Spn", "Septennonagintillion" ),
            new ExponentName ( 297, "Ocn", "Octononagintillion" ),
            new ExponentName ( 300, "Nvn", "Novennonagintillion" ),
            new ExponentName ( 303, "Cen", "Centillion" ),
            new ExponentName ( 306, "Uncn", "Uncentillion" ),
            new ExponentName ( 309, "Ducn", "Duocentillion" )
            };
        /// <summary>
        /// Accepts any long. Values from 0 to ExponentMax are in range; anything else is reported
        /// to the Unity log but still looked up. 7 returns the "M" entry (digits 6), 300 returns
        /// "Nvn", and 500 returns the last entry, "Ducn".
        /// </summary>
        public static ExponentName GetExponent(long i)
        {
            // The range check raises an exception that the catch below handles in the same method,
            // so that exception never reaches the caller and control falls through to the lookup.
            try
            {
                // Both ends are inclusive: 0 and 309 pass, while -1 and 310 are reported.
                if (i < 0 || i > ExponentMax)
                {
                    throw new System.Exception("1");
                }
            }
            catch (System.Exception e)
            {
                // The message "1" identifies the exception thrown just above, and only that one
                // produces the log entry.
                if (e.Message == "1")
                {
                    // Logs at error level with the offending exponent filled into the message,
                    // then execution continues to the lookup below.
                    Debug.LogErrorFormat("尝试使用超出范围的值! (指数 = {0})", i);
                } 
            }
            // Integer division picks the group at or below i: 7 gives index 2, "M", and 309 and
            // above give the last, index 103. C# truncates toward zero, so -1 and -2 still give
            // index 0, while -3 throws IndexOutOfRangeException.
            return Exponents[System.Math.Min(i / 3, Exponents.Length - 1)];
        }
    }

}
