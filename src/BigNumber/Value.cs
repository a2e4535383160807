/*
 * Stores a number as a double mantissa, coreValue, times ten to the power coreExponent. Assigning
 * through the value property normalizes the pair. Each of the four arithmetic methods ends by
 * sending its raw result through that setter, and three of them first read value, which runs
 * Regenerate. Comparisons shift local copies of both mantissas and leave the operands as they are.
 * ValueString uses the Exponent table to pick a suffix. Each rescaling loop is bounded by a static
 * safety counter that every instance shares and that is reset before each group of loops.
 */
using System;
using UnityEngine;
 
namespace BraraNex.BigNumber
{
    /// <summary>
    /// Marked serializable so Unity's serializer can save and show the public fields coreValue and
    /// coreExponent.
    /// </summary>
    [System.Serializable]
    public struct Value
    {
        /// <summary>
        /// Mantissa: the number is coreValue × 10^coreExponent, so 25000 with exponent 3 stands for
        /// 25,000,000.
        /// </summary>
        public double coreValue;
        /// <summary>
        /// Power of ten. The value setter leaves it a multiple of 3 and not below 0 unless a loop
        /// stops at the step cap.
        /// </summary>
        public long coreExponent;

        /// <summary>
        /// Static, so every Value shares this one counter, and the rescaling loops compare it
        /// against 100 as a step cap.
        /// </summary>
        private static int _safety;
        private static int safety
        {
            get => _safety;
            set
            {
                _safety = value;
                // Each safety++ goes through this setter, so a loop that reaches its 100th step
                // leaves a "Safety triggered!" entry in the Unity log.
                if (_safety >= 100)
                {
                    Debug.LogError("Safety triggered!");
                }
            }
        }

        /// <summary>
        /// The getter runs Regenerate first, so just reading value can rewrite both fields. The
        /// setter replaces only the mantissa and keeps the current coreExponent: assigning 5 to a
        /// value at exponent 6 means 5,000,000, stored as 5000 at exponent 3.
        /// </summary>
        public double value
        {
            get
            {
                Regenerate();
                return coreValue;
            }
            set
            {
                coreValue = value;
                // Reset once here, so the four loops below share a budget of 100 steps in total.
                safety = 0;
                // Keeps the mantissa below 1e6 and the exponent a multiple of 3: 2.5e7 at
                // exponent 0 becomes 25000 at exponent 3.
                while (coreValue >= 1e6 && safety < 100)
                {
                    coreValue /= 1000;
                    coreExponent += 3;
                    safety++;
                }
                // Pulls small mantissas back up: 5 at exponent 6 becomes 5000 at exponent 3. A
                // negative mantissa is always below 1000, so it is carried down toward exponent 0.
                while (coreValue < 1000 && coreExponent >= 3 && safety < 100)
                {
                    coreValue *= 1000;
                    coreExponent -= 3;
                    safety++;
                }
                // Aligns to a multiple of 3 by moving digits into the mantissa. In C# a negative
                // exponent gives a negative remainder, so -1 steps down to -3.
                while (coreExponent % 3 != 0 && safety < 100)
                {
                    coreValue *= 10;
                    coreExponent--;
                    safety++;
                }
                // Turns any remaining negative exponent into division: 1 at exponent -3 becomes
                // 0.001 at exponent 0.
                while (coreExponent < 0 && safety < 100)
                {
                    coreValue /= 10;
                    coreExponent++;
                    safety++;
                }
            }
        }

        public string ValueString
        {
            get
            {
                // "N0" rounds the mantissa to a whole number with group separators: 1234.567 at
                // exponent 3 gives "1,235K". Past the last suffix the mantissa takes the rest.
                long index = Math.Min(coreExponent / 3, Exponent.Exponents.Length - 1);
                return (coreValue * Math.Pow(10, coreExponent - index * 3)).ToString("N0") + Exponent.Exponents[index].abbr;
            }
        }

        public string ValueStringDecimal
        {
            get
            {
                // Small plain values keep two decimals, so 42.5 gives "42.50". Anything at a
                // higher exponent, or from 100 up, goes through ValueString as a whole number with
                // a suffix.
                if (coreValue < 100 && coreExponent == 0)
                {
                    return coreValue.ToString("F2");
                }
                else
                {
                    return ValueString;
                }
            }
        }

        /// <summary>
        /// Only lowers coreExponent to a multiple of 3 and moves the factor into the mantissa: 25
        /// at exponent 4 becomes 250 at exponent 3. The remainder cycles, so the loop ends within
        /// two steps without the cap. Unlike the setter, it leaves negative exponents and mantissa
        /// ranges as they are.
        /// </summary>
        public void Regenerate()
        {
            safety = 0;
            while (coreExponent % 3 != 0)
            {
                coreValue *= 10;
                coreExponent--;
                safety++;
            }
        }

        /// <summary>
        /// Copies both fields from v and aligns the exponent with Regenerate, without the value
        /// setter's full range normalization.
        /// </summary>
        public void SetValue(Value v)
        {
            coreExponent = v.coreExponent;
            coreValue = v.coreValue;
            Regenerate();
        }

        /// <summary>
        /// Compares the raw fields, so two forms of one number are unequal: 5 at exponent 3 and
        /// 5000 at exponent 0 do not match.
        /// </summary>
        public static bool operator == (Value a, Value b)
        {
            return a.coreValue == b.coreValue && a.coreExponent == b.coreExponent;
        }

        public static bool operator !=(Value a, Value b)
        {
            return a.coreValue != b.coreValue || a.coreExponent != b.coreExponent;
        }

        /// <summary>
        /// Equal exponents compare the mantissas directly. Otherwise copies of both are shifted
        /// below 10, and the new exponents decide first. 25000 at exponent 3 becomes 2.5 at
        /// exponent 7, and 999 at exponent 6 becomes 9.99 at exponent 8, so the second is larger.
        /// </summary>
        public static bool operator >(Value a, Value b)
        {
            long this_exponent = a.coreExponent;
            long other_exponent = b.coreExponent;
            double this_value = a.coreValue, other_value = b.coreValue;
            if (this_exponent == other_exponent)
            {
                return this_value > other_value;
            }
            // Each operand's loop resets the shared counter, so each gets its own 100 steps.
            safety = 0;
            while (this_value >= 10 && safety < 100)
            {
                this_value /= 10;
                this_exponent++;
                safety++;
            }
            safety = 0;
            while (other_value >= 10 && safety < 100)
            {
                other_value /= 10;
                other_exponent++;
                safety++;
            }
            if (this_exponent != other_exponent)
            {
                return this_exponent > other_exponent;
            }
           
            return this_value > other_value;
        }

    
        /// <summary>
        /// Mirrors &gt; with the comparisons reversed, using the same shifting and tie rules.
        /// </summary>
        public static bool operator <(Value a, Value b)
        {
           long this_exponent = a.coreExponent;
           long other_exponent = b.coreExponent;
           double this_value = a.coreValue, other_value = b.coreValue;
            if (this_exponent == other_exponent)
            {
                return this_value < other_value;
            }
            safety = 0;
            while (this_value >= 10 && safety < 100)
            {
                this_value /= 10;
                this_exponent++;
                safety++;
            }
            safety = 0;
            while (other_value >= 10 && safety < 100)
            {
                other_value /= 10;
                other_exponent++;
                safety++;
            }
            if (this_exponent != other_exponent)
            {
                return this_exponent< other_exponent;
            }

            return this_value < other_value;
        }

        /// <summary>
        /// A tie counts only when both fields match exactly, as in ==.
        /// </summary>
        public static bool operator <=(Value a, Value b)
        {
            return a < b || a == b;
        }

        public static bool operator >=(Value a, Value b)
        {
            return a > b || a == b;
        }

        /// <summary>
        /// a is a copy of the caller's struct, so changing it here leaves the left operand
        /// untouched. The same holds for -, * and /.
        /// </summary>
        public static Value operator +(Value a, Value b)
        {
            a.AddValue(b);
            return a;
        }

        public static Value operator -(Value a, Value b)
        {
            a.SubtractValue(b);
            return a;
        }

        public static Value operator *(Value a, Value b)
        {
            a.MultiplyValue(b);
            return a;
        }

        public static Value operator /(Value a, Value b)
        {
            a.DivideValue(b);
            return a;
        }

        /// <summary>
        /// Swaps so this_ holds the larger exponent, lowers that exponent to the smaller one by
        /// multiplying its mantissa by 10 per step, then adds and normalizes through the value
        /// setter. 5 at exponent 6 plus 200 at exponent 0 gives 5,000,200 at exponent 0, stored as
        /// 5000.2 at exponent 3.
        /// </summary>
        public void AddValue(Value v)
        {
            long this_exponent = coreExponent;
            long other_exponent = v.coreExponent;
            double this_value = coreValue;
            double other_value = v.coreValue;
            if (this_exponent < other_exponent)
            {
                long temp_exponent = other_exponent;
                other_exponent = this_exponent;
                this_exponent = temp_exponent;
                double temp_value = other_value;
                other_value = this_value;
                this_value = temp_value;
            }
            if (this_exponent > other_exponent)
            {
                safety = 0;
                do
                {
                    this_exponent -= 1;
                    this_value *= 10;
                    safety++;
                } while (this_exponent > other_exponent && safety < 100);
                // Set before the assignment below because the value setter reads the new mantissa
                // at the current coreExponent.
                coreExponent = this_exponent;
                value = this_value + other_value;
            }
            else
            {
                // The exponents already match here, and coreExponent still holds that shared
                // exponent.
                value = this_value + other_value;
            }
            // The setter already leaves a multiple of 3 unless it stopped at its cap, which is the
            // only case where this loop changes anything.
            safety = 0;
            while (coreExponent % 3 != 0 && safety < 100)
            {
                coreValue *= 10;
                coreExponent--;
                safety++;
            }
        }

        /// <summary>
        /// Brings v's mantissa to this number's exponent, subtracts, and normalizes. 5 at exponent
        /// 3 minus 200 at exponent 0: 200 becomes 0.2 at exponent 3, the difference is 4.8 at
        /// exponent 3, and the setter stores 4800 at exponent 0. Within the step cap, a negative
        /// result ends at exponent 0.
        /// </summary>
        public void SubtractValue(Value v)
        {
            long this_exponent = coreExponent;
            long other_exponent = v.coreExponent;
            double this_value = this.coreValue;
            double other_value = v.coreValue;
            long dir = other_exponent - this_exponent;
            if (dir< 0)
            {
                safety = 0;
                while (other_exponent < this_exponent && safety < 100)
                {
                    other_exponent++;
                    other_value /= 10;
                    safety++;
                }
            }
            else if(dir > 0)
            {
                safety = 0;
                while (other_exponent > this_exponent && safety < 100)
                {
                    other_exponent--;
                    other_value *= 10;
                    safety++;
                }
                // Where the cap stops early, the difference is held at the subtrahend's exponent,
                // beside which this number is negligible.
                coreExponent = other_exponent;
            }
            coreValue = this_value - other_value;
            // Reading value runs Regenerate, and assigning it back runs the setter's normalization
            // on the raw difference.
            value = this.value;
        }

        /// <summary>
        /// Multiplies the mantissas and adds the exponents: 2000 at exponent 3 times 3000 at
        /// exponent 3 gives 6,000,000 at exponent 6, stored as 6000 at exponent 9.
        /// </summary>
        public void MultiplyValue(Value v)
        {
            this.coreValue *= v.coreValue;
            this.coreExponent += v.coreExponent;
            value = this.value;
        }

        /// <summary>
        /// A divisor with a zero mantissa skips the division and leaves the number as it was, apart
        /// from normalization. 6000 at exponent 9 over 3000 at exponent 3 gives 2 at exponent 6,
        /// stored as 2000 at exponent 3.
        /// </summary>
        public void DivideValue(Value v)
        {
            if (v.coreValue != 0)
            {
                this.coreValue /= v.coreValue;
                this.coreExponent -= v.coreExponent;
            }
            value = this.value;
        }

        /// <summary>
        /// Defers to ValueType, which compares the struct's fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Starts at exponent 0 and lets the setter normalize: 1234567 becomes 1234.567 at exponent
        /// 3.
        /// </summary>
        public static implicit operator Value(double x)
        {
            return new Value(){value = x};
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public float ToFloat()
        {
            // Multiplies in float, so results above about 3.4e38 become infinity.
            return (float)coreValue * (float)System.Math.Pow(10, coreExponent);
        }

        public int ToInt()
        {
            // Computes the product in double, and the cast truncates toward zero.
            return (int)(coreValue * System.Math.Pow(10, coreExponent));
        }

        public long ToLong()
        {
            return (long)(coreValue * System.Math.Pow(10, coreExponent));
        }
    }
}
