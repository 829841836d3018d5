// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): JScript arrays and the
// Array and String methods that the compiled winfire script calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript {

public class ArrayObject {
  private readonly List<object> elements;

  internal ArrayObject(IEnumerable<object> elements) { this.elements = new List<object>(elements); }

  internal object this[int index] => index >= 0 && index < elements.Count ? elements[index] : null;

  public double length => elements.Count;

  public double push(params object[] items) {
    elements.AddRange(items);
    return length;
  }

  public ArrayObject slice(object start, object end) {
    int from = RelativeIndex(start, elements.Count, 0), to = RelativeIndex(end, elements.Count, elements.Count);
    return new ArrayObject(elements.GetRange(from, Math.Max(to - from, 0)));
  }

  // Undefined and null elements join as empty text.
  public string join(object separator) {
    string glue = separator == null ? "," : Convert.ToString(separator, true);
    return string.Join(glue, elements.Select(e => e == null || e is DBNull ? "" : Convert.ToString(e, true)));
  }

  public override string ToString() {
    return join(null);
  }

  // A negative index counts from the end; an undefined one is the default.
  internal static int RelativeIndex(object value, int length, int undefinedIndex) {
    if (value == null || value is Missing) return undefinedIndex;
    double index = Convert.ToInteger(value);
    return (int)(index < 0 ? Math.Max(length + index, 0) : Math.Min(index, length));
  }
}

public static class ArrayPrototype {
  public static ArrayObject slice(object thisob, VsaEngine engine, double start, object end) {
    ArrayObject array = thisob as ArrayObject ?? new ArrayObject(((Array)thisob).Cast<object>());
    return array.slice(start, end);
  }
}

// String methods, each with the string as its first argument.
public static class StringPrototype {
  public static string charAt(object thisob, object position) {
    string text = Convert.ToString(thisob, true);
    double index = Convert.ToInteger(position);
    return index >= 0 && index < text.Length ? text[(int)index].ToString() : "";
  }

  /// <summary>
  /// JScript's indexOf also takes a start position, but this stub has no parameter for one, so
  /// every search here runs from the start of the string.
  /// </summary>
  public static double indexOf(object thisob, object search) {
    return Convert.ToString(thisob, true).IndexOf(Convert.ToString(search, true), StringComparison.Ordinal);
  }

  public static double lastIndexOf(object thisob, object search) {
    return Convert.ToString(thisob, true).LastIndexOf(Convert.ToString(search, true), StringComparison.Ordinal);
  }

  public static string slice(object thisob, object start, object end) {
    string text = Convert.ToString(thisob, true);
    int from = ArrayObject.RelativeIndex(start, text.Length, 0), to = ArrayObject.RelativeIndex(end, text.Length, text.Length);
    return to > from ? text.Substring(from, to - from) : "";
  }

  public static string substring(object thisob, object start, object end) {
    string text = Convert.ToString(thisob, true);
    int from = (int)Math.Clamp(Convert.ToInteger(start), 0, text.Length);
    int to = end == null ? text.Length : (int)Math.Clamp(Convert.ToInteger(end), 0, text.Length);
    return text.Substring(Math.Min(from, to), Math.Abs(to - from));
  }

  public static string substr(object thisob, double start, object length) {
    string text = Convert.ToString(thisob, true);
    int from = ArrayObject.RelativeIndex(start, text.Length, 0);
    int count = length == null || length is Missing ? text.Length - from : (int)Math.Clamp(Convert.ToInteger(length), 0, text.Length - from);
    return text.Substring(from, count);
  }

  /// <summary>
  /// The separator is only ever used as plain text. JScript's split also accepts a regular
  /// expression and a limit on the number of pieces, and this stub supports neither.
  /// </summary>
  public static ArrayObject split(object thisob, object separator) {
    string text = Convert.ToString(thisob, true);
    return new ArrayObject(separator == null ? new object[] { text } : text.Split(Convert.ToString(separator, true)));
  }
}

public static class Globals {
  public static ArrayObject ConstructArrayLiteral(object[] elements) {
    return new ArrayObject(elements);
  }
}

}
