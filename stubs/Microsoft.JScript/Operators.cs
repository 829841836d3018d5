// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): the operators that the
// compiled winfire script evaluates at run time (==, ===, <, >, &, +).
using System;

namespace Microsoft.JScript {

public enum JSToken { Equal, NotEqual, GreaterThan, LessThan, BitwiseAnd }

// Loose equality (==) whatever the token: the compiled code negates the != ones itself.
public sealed class Equality {
  public Equality(int operatorToken) { }

  public bool EvaluateEquality(object left, object right) {
    return JScriptEquals(left, right);
  }

  public static bool JScriptEquals(object left, object right) {
    bool leftEmpty = left == null || left is DBNull, rightEmpty = right == null || right is DBNull;
    if (leftEmpty || rightEmpty) return leftEmpty && rightEmpty;
    if (left is string leftText && right is string rightText) return leftText == rightText;
    if (Convert.IsPrimitive(left) && Convert.IsPrimitive(right)) return Convert.ToNumber(left) == Convert.ToNumber(right);
    return ReferenceEquals(left, right);
  }
}

public sealed class StrictEquality {
  public static bool JScriptStrictEquals(object left, object right) {
    if (left == null || right == null) return left == null && right == null;
    if (Convert.IsNumber(left) && Convert.IsNumber(right)) return Convert.ToNumber(left) == Convert.ToNumber(right);
    if (left is string || left is bool || left is DBNull) return left.Equals(right);
    return ReferenceEquals(left, right);
  }
}

// The sign of the result is the comparison: negative, zero, positive, or NaN when unordered.
public sealed class Relational {
  public Relational(int operatorToken) { }

  public double EvaluateRelational(object left, object right) {
    if (left is string leftText && right is string rightText) return string.CompareOrdinal(leftText, rightText);
    double x = Convert.ToNumber(left), y = Convert.ToNumber(right);
    return x < y ? -1 : x > y ? 1 : x == y ? 0 : double.NaN;
  }
}

public sealed class BitwiseBinary {
  private readonly JSToken operatorToken;

  public BitwiseBinary(int operatorToken) { this.operatorToken = (JSToken)operatorToken; }

  public object EvaluateBitwiseBinary(object left, object right) {
    if (operatorToken != JSToken.BitwiseAnd) throw new NotSupportedException(operatorToken.ToString());
    return Convert.ToInt32(left) & Convert.ToInt32(right);
  }
}

// + concatenates when either side is (or turns into) a string, else adds.
public sealed class Plus {
  public object EvaluatePlus(object left, object right) {
    return DoOp(left, right);
  }

  public static object DoOp(object left, object right) {
    if (left is ArrayObject) left = Convert.ToString(left, true);
    if (right is ArrayObject) right = Convert.ToString(right, true);
    if (left is string || right is string) return Convert.ToString(left, true) + Convert.ToString(right, true);
    return Convert.ToNumber(left) + Convert.ToNumber(right);
  }
}

}
