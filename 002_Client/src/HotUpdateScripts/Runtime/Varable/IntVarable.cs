/*
 * Observable int whose arithmetic operators widen to long and clamp the result to the int range
 * instead of wrapping. Each operator returns a new IntVarable, so listeners registered on an
 * operand don't carry over to the result.
 */
using System;

namespace ElsaFen
{
    public sealed class IntVarable : Varable<int>
    {
        public IntVarable(int value)
        {
            this.value = value;
        }
        public static implicit operator int(IntVarable varable)
        {
            return varable.value;
        }
        public static explicit operator IntVarable(int varable)
        {
            return new IntVarable(varable);
        }
        public static IntVarable operator +(IntVarable left, IntVarable right)
        {
            // Example: int.MaxValue + 1 is 2147483648 as a long, and clamping brings it back to
            // 2147483647.
            return new IntVarable((int)Math.Clamp((long)left.value + right.value, int.MinValue, int.MaxValue));
        }
        public static IntVarable operator -(IntVarable left, IntVarable right)
        {
            return new IntVarable((int)Math.Clamp((long)left.value - right.value, int.MinValue, int.MaxValue));
        }
        public static IntVarable operator *(IntVarable left, IntVarable right)
        {
            return new IntVarable((int)Math.Clamp((long)left.value * right.value, int.MinValue, int.MaxValue));
        }
        public static IntVarable operator /(IntVarable left, IntVarable right)
        {
            // A zero right operand throws DivideByZeroException. int.MinValue / -1 gives
            // 2147483648, which clamps to int.MaxValue.
            return new IntVarable((int)Math.Clamp((long)left.value / right.value, int.MinValue, int.MaxValue));
        }
        public static bool operator ==(IntVarable left, IntVarable right)
        {
            // Compares through lifted int? values: two nulls are equal, and one null against a
            // value is unequal.
            return left?.value == right?.value;
        }
        public static bool operator !=(IntVarable left, IntVarable right)
        {
            return left?.value != right?.value;
        }
    }
}
