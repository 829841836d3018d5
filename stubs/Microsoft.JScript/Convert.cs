// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll), which no registry serves
// for .NET 10: JScript's value conversions, as the compiled winfire script calls them.
// Values: undefined is null, JS null is DBNull.Value, a number is any CLR numeric type.
using System;
using System.Globalization;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript {

public static class Convert {

  internal static bool IsNumber(object value) {
    TypeCode code = value is IConvertible convertible ? convertible.GetTypeCode() : TypeCode.Object;
    return code >= TypeCode.SByte && code <= TypeCode.Decimal;
  }

  internal static bool IsPrimitive(object value) {
    return value is string || value is bool || IsNumber(value);
  }

  internal static double ToNumber(object value) {
    if (value == null) return double.NaN;
    if (value is DBNull) return 0;
    if (value is bool b) return b ? 1 : 0;
    if (IsNumber(value)) return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
    string text = value is string s ? s.Trim() : ToString(value, true).Trim();
    if (text.Length == 0) return 0;
    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : double.NaN;
  }

  // ToInteger: NaN is 0, else truncated toward zero.
  internal static double ToInteger(object value) {
    double number = ToNumber(value);
    return double.IsNaN(number) ? 0 : Math.Truncate(number);
  }

  internal static int ToInt32(object value) {
    double number = ToNumber(value);
    if (double.IsNaN(number) || double.IsInfinity(number)) return 0;
    return unchecked((int)(long)Math.Truncate(number % 4294967296.0));
  }

  public static bool ToBoolean(object value, bool explicitConversion) {
    if (value == null || value is DBNull) return false;
    if (value is bool b) return b;
    if (value is string s) return s.Length > 0;
    if (IsNumber(value)) { double number = ToNumber(value); return number != 0 && !double.IsNaN(number); }
    return true;
  }

  /// <summary>
  /// The "R" format switches to exponent form earlier than JScript does. For example, 1e16 gives
  /// "1e+16" here, where JScript writes "10000000000000000". Negative zero gives "-0", where
  /// JScript writes "0".
  /// </summary>
  public static string ToString(double value) {
    if (double.IsNaN(value)) return "NaN";
    if (double.IsInfinity(value)) return value > 0 ? "Infinity" : "-Infinity";
    return value.ToString("R", CultureInfo.InvariantCulture).Replace("E", "e");
  }

  public static string ToString(object value, bool explicitConversion) {
    if (value == null) return "undefined";
    if (value is DBNull) return "null";
    if (value is string s) return s;
    if (value is bool b) return b ? "true" : "false";
    if (IsNumber(value)) return ToString(ToNumber(value));
    return value.ToString();
  }

  /// <summary>
  /// The value comes back as it is, with no wrapping of primitives. Undefined and null give no
  /// error, where JScript raises a TypeError.
  /// </summary>
  public static object ToObject(object value, VsaEngine engine) {
    return value;
  }

  public static object ToObject2(object value, VsaEngine engine) {
    return value;
  }

  public static object Coerce2(object value, TypeCode target, bool explicitOK) {
    if (target == TypeCode.Int32) return ToInt32(value);
    return System.Convert.ChangeType(ToNumber(value), target, CultureInfo.InvariantCulture);
  }
}

public static class Runtime {
  public static long DoubleToInt64(double value) {
    return double.IsNaN(value) || double.IsInfinity(value) ? 0 : (long)value;
  }
}

}
