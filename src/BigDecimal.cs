using System;
using System.Globalization;
using System.Numerics;

/// <summary>
/// Decimal number of any size for coin amounts: the value times 10^8 in a BigInteger, so sums are
/// exact and products and quotients are cut toward zero at 8 decimal places. A struct, so an unset
/// field is 0.
/// </summary>
[Serializable]
public struct BigDecimal : IEquatable<BigDecimal>
{
    private const int Scale = 8;
    private static readonly BigInteger One = BigInteger.Pow(10, Scale);

    /// <summary>
    /// The value times 10^8; public, as the game tests it against 0 (and Newtonsoft then keeps it).
    /// </summary>
    public BigInteger _bigIntValue;

    public static BigDecimal Zero => default;

    public BigDecimal(int value)
    {
        _bigIntValue = value * One;
    }

    public BigDecimal(long value)
    {
        _bigIntValue = value * One;
    }

    public BigDecimal(double value)
    {
        _bigIntValue = Parse(double.IsFinite(value), value.ToString("R", CultureInfo.InvariantCulture));
    }

    public BigDecimal(BigDecimal value)
    {
        _bigIntValue = value._bigIntValue;
    }

    private static BigDecimal Raw(BigInteger raw)
    {
        BigDecimal d = default;
        d._bigIntValue = raw;
        return d;
    }

    /// <summary>
    /// Reads a round-trip number string ("0.1", "-1.5E-05", "1E+30") into a value times 10^8,
    /// cut toward zero; going through the shortest string keeps 0.1 as 0.1.
    /// </summary>
    private static BigInteger Parse(bool finite, string s)
    {
        if (!finite)
        {
            throw new OverflowException("BigDecimal cannot hold " + s);
        }
        int exponent = Scale;
        int e = s.IndexOfAny(new[] { 'E', 'e' });
        if (e >= 0)
        {
            exponent += int.Parse(s.Substring(e + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            s = s.Substring(0, e);
        }
        int dot = s.IndexOf('.');
        if (dot >= 0)
        {
            exponent -= s.Length - dot - 1;
            s = s.Remove(dot, 1);
        }
        BigInteger digits = BigInteger.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        return exponent >= 0 ? digits * BigInteger.Pow(10, exponent) : digits / BigInteger.Pow(10, -exponent);
    }

    public static implicit operator BigDecimal(int value) => new BigDecimal(value);

    public static implicit operator BigDecimal(long value) => new BigDecimal(value);

    public static implicit operator BigDecimal(float value) => Raw(Parse(float.IsFinite(value), value.ToString("R", CultureInfo.InvariantCulture)));

    public static implicit operator BigDecimal(double value) => new BigDecimal(value);

    public static explicit operator float(BigDecimal value) => float.Parse(value.ToString(Scale), CultureInfo.InvariantCulture);

    public static BigDecimal operator +(BigDecimal a, BigDecimal b) => Raw(a._bigIntValue + b._bigIntValue);

    public static BigDecimal operator -(BigDecimal a, BigDecimal b) => Raw(a._bigIntValue - b._bigIntValue);

    public static BigDecimal operator *(BigDecimal a, BigDecimal b) => Raw(a._bigIntValue * b._bigIntValue / One);

    public static BigDecimal operator /(BigDecimal a, BigDecimal b)
    {
        if (b._bigIntValue.IsZero)
        {
            throw new DivideByZeroException();
        }
        return Raw(a._bigIntValue * One / b._bigIntValue);
    }

    public static bool operator ==(BigDecimal a, BigDecimal b) => a._bigIntValue == b._bigIntValue;

    public static bool operator !=(BigDecimal a, BigDecimal b) => a._bigIntValue != b._bigIntValue;

    public static bool operator <(BigDecimal a, BigDecimal b) => a._bigIntValue < b._bigIntValue;

    public static bool operator >(BigDecimal a, BigDecimal b) => a._bigIntValue > b._bigIntValue;

    public static bool operator <=(BigDecimal a, BigDecimal b) => a._bigIntValue <= b._bigIntValue;

    public static bool operator >=(BigDecimal a, BigDecimal b) => a._bigIntValue >= b._bigIntValue;

    /// <summary>
    /// value to the power exponent (exponent >= 0), worked exactly and cut toward zero once.
    /// </summary>
    public static BigDecimal Pow(BigDecimal value, int exponent)
    {
        if (exponent < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(exponent), "BigDecimal.Pow needs an exponent >= 0");
        }
        if (exponent == 0)
        {
            return Raw(One);
        }
        return Raw(BigInteger.Pow(value._bigIntValue, exponent) / BigInteger.Pow(One, exponent - 1));
    }

    /// <summary>
    /// The integer part, cut toward zero (-2.7 gives -2).
    /// </summary>
    public BigDecimal GetWholePart() => Raw(_bigIntValue / One * One);

    public bool Equals(BigDecimal other) => _bigIntValue == other._bigIntValue;

    public override bool Equals(object obj) => obj is BigDecimal other && Equals(other);

    public override int GetHashCode() => _bigIntValue.GetHashCode();

    /// <summary>
    /// Plain decimal notation rounded half away from zero to 2 places, trailing zeros dropped.
    /// </summary>
    public override string ToString() => ToString(2);

    private string ToString(int places)
    {
        BigInteger unit = BigInteger.Pow(10, Scale - places);
        BigInteger rounded = BigInteger.DivRem(BigInteger.Abs(_bigIntValue), unit, out BigInteger rest);
        if (rest * 2 >= unit)
        {
            rounded += 1;
        }
        BigInteger whole = BigInteger.DivRem(rounded, BigInteger.Pow(10, places), out BigInteger fraction);
        string text = whole.ToString(CultureInfo.InvariantCulture);
        if (!fraction.IsZero)
        {
            text += "." + fraction.ToString(CultureInfo.InvariantCulture).PadLeft(places, '0').TrimEnd('0');
        }
        return _bigIntValue.Sign < 0 && !rounded.IsZero ? "-" + text : text;
    }
}
