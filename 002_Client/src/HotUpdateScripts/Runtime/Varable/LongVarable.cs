/*
 * Observable long built on the same pattern as the int version. Operators widen to Int128 and
 * clamp to the long range, returning a new LongVarable each time.
 */
using System;

namespace ElsaFen
{
    public sealed class LongVarable : Varable<long>
    {
        public LongVarable(long value)
        {
            this.value = value;
        }
        public static implicit operator long(LongVarable varable)
        {
            return varable.value;
        }
        public static explicit operator LongVarable(long varable)
        {
            return new LongVarable(varable);
        }
        public static LongVarable operator +(LongVarable left, LongVarable right)
        {
            // Example: long.MaxValue + 1 is 2^63 as an Int128, and clamping brings it back to
            // 9223372036854775807.
            return new LongVarable((long)Int128.Clamp((Int128)left.value + right.value, long.MinValue, long.MaxValue));
        }
        public static LongVarable operator -(LongVarable left, LongVarable right)
        {
            return new LongVarable((long)Int128.Clamp((Int128)left.value - right.value, long.MinValue, long.MaxValue));
        }
        public static LongVarable operator *(LongVarable left, LongVarable right)
        {
            // The product of two longs always fits in Int128, so clamping alone bounds the result.
            return new LongVarable((long)Int128.Clamp((Int128)left.value * right.value, long.MinValue, long.MaxValue));
        }
        public static LongVarable operator /(LongVarable left, LongVarable right)
        {
            // A zero divisor throws DivideByZeroException. long.MinValue / -1 clamps to
            // long.MaxValue.
            return new LongVarable((long)Int128.Clamp((Int128)left.value / right.value, long.MinValue, long.MaxValue));
        }
        public static bool operator ==(LongVarable left, LongVarable right)
        {
            return left?.value == right?.value;
        }
        public static bool operator !=(LongVarable left, LongVarable right)
        {
            return left?.value != right?.value;
        }


        /// <summary>
        /// Adds 10 to 0 through the explicit conversion and the + operator, returning a LongVarable
        /// that holds 10.
        /// </summary>
        public static LongVarable test()
        {
            var tmp = new LongVarable(0);
            tmp = tmp + (LongVarable)10L;
            return tmp;
        }
    }
}
