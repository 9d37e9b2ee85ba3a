/*
 * Observable string where + concatenates and - removes every occurrence of the right operand's
 * text from the left.
 */
using System;

namespace ElsaFen
{
    public sealed class StringVarable : Varable<string>
    {
        public StringVarable(string value)
        {
            this.value = value;
        }
        public static implicit operator string(StringVarable varable)
        {
            return varable.value;
        }
        public static explicit operator StringVarable(string varable)
        {
            return new StringVarable(varable);
        }
        public static StringVarable operator +(StringVarable left, StringVarable right)
        {
            // A null value on either side acts as empty text in the concatenation.
            return new StringVarable(left.value + right.value);
        }
        public static StringVarable operator -(StringVarable left, StringVarable right)
        {
            // right converts implicitly to its string. Example: "a-b-c" minus "-" gives "abc". A
            // null or empty right value makes string.Replace throw.
            return new StringVarable(left.value.Replace(right, ""));
        }
        public static bool operator ==(StringVarable left, StringVarable right)
        {
            // Compares text by content, so two instances holding equal strings are equal.
            return left?.value == right?.value;
        }
        public static bool operator !=(StringVarable left, StringVarable right)
        {
            return left?.value != right?.value;
        }
    }
}
