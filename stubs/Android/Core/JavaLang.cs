// Stand-in for the Android platform (Mono.Android): Java.Lang.Object, the base of every bound type, with
// Xamarin's conversions that box .NET values (View.Tag, adapter items); and the imported-only Java.Interop.
using System;
using System.Globalization;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public static implicit operator Object(string value) => value == null ? null : new Box(value);

        public static implicit operator Object(int value) => new Box(value);

        public static implicit operator Object(bool value) => new Box(value);

        public static explicit operator int(Object value) => (int)((Box)value).Value;

        public static explicit operator bool(Object value) => (bool)((Box)value).Value;

        /// <summary>
        /// The object itself when it is a Java object, otherwise a box around it (as Xamarin wraps CLR values).
        /// </summary>
        internal static Object Wrap(object value) => value == null ? null : value as Object ?? new Box(value);

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A boxed .NET value (java.lang.String, Integer, Boolean or a wrapped CLR object); ints convert through IConvertible.
    /// </summary>
    internal sealed class Box : Object, IConvertible
    {
        internal readonly object Value;

        internal Box(object value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value is bool b ? (b ? "true" : "false") : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj) => obj is Box other && Equals(Value, other.Value);

        public override int GetHashCode() => Value.GetHashCode();

        IConvertible Inner => (IConvertible)Value;
        public TypeCode GetTypeCode() => Inner.GetTypeCode();
        public bool ToBoolean(IFormatProvider provider) => Inner.ToBoolean(provider);
        public byte ToByte(IFormatProvider provider) => Inner.ToByte(provider);
        public char ToChar(IFormatProvider provider) => Inner.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => Inner.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => Inner.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => Inner.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => Inner.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => Inner.ToInt32(provider);
        public long ToInt64(IFormatProvider provider) => Inner.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => Inner.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => Inner.ToSingle(provider);
        public string ToString(IFormatProvider provider) => ToString();
        public object ToType(Type conversionType, IFormatProvider provider) => Inner.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Inner.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => Inner.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => Inner.ToUInt64(provider);
    }
}

namespace Java.Interop
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public static class JavaObjectExtensions
    {
    }
}
