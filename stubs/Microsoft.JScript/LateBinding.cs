// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): late-bound member access
// and calls, as the compiled winfire script makes them. Members of .NET and host (COM) objects
// are found by reflection, by exact name first, then ignoring case as COM's IDispatch does;
// strings get JScript's String methods. An exception thrown by a member is not wrapped.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript {

public sealed class LateBinding {
  public object obj;
  private readonly string name;

  public LateBinding(string name) { this.name = name; }

  // A property's value, or a function for a method.
  public object GetNonMissingValue() {
    if (obj is string text) {
      if (name == "length") return (double)text.Length;
      return new HostMethod(Find(typeof(StringPrototype).GetMethods(BindingFlags.Public | BindingFlags.Static), name), true);
    }
    PropertyInfo property = Property();
    if (property != null) return property.GetValue(obj, BindingFlags.DoNotWrapExceptions, null, null, null);
    MethodInfo[] methods = Find(obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance), name);
    return methods.Length > 0 ? new HostMethod(methods, false) : null;
  }

  public void SetValue(object value) {
    PropertyInfo property = Property();
    property.SetValue(obj, Coerce(value, property.PropertyType), BindingFlags.DoNotWrapExceptions, null, null, null);
  }

  public object Call(object[] arguments, bool construct, bool brackets, VsaEngine engine) {
    return CallValue(obj, GetNonMissingValue(), arguments, construct, brackets, engine);
  }

  // With brackets, val[arguments[0]]; else calls the function val with thisob as this.
  public static object CallValue(object thisob, object val, object[] arguments, bool construct, bool brackets, VsaEngine engine) {
    if (brackets) {
      int index = (int)Convert.ToInteger(arguments[0]);
      if (val is ArrayObject array) return array[index];
      Array values = (Array)val;
      return index >= 0 && index < values.Length ? values.GetValue(index) : null;
    }
    if (val is ScriptFunction function) return function.Call(thisob, arguments);
    throw new InvalidOperationException("Function expected");
  }

  // The property of obj that the name finds, leaving indexers out.
  private PropertyInfo Property() {
    return Find(obj.GetType().GetProperties(), name).FirstOrDefault(p => p.GetIndexParameters().Length == 0);
  }

  private static T[] Find<T>(T[] members, string name) where T : MemberInfo {
    T[] exact = members.Where(m => m.Name == name).ToArray();
    return exact.Length > 0 ? exact : members.Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
  }

  // How well a value fits a parameter type: 3 same type, 2 assignable, 1 object, 0 convertible, -1 not at all.
  private static int Fit(object value, Type type) {
    if (type.IsByRefLike || type.IsByRef || type.IsPointer) return -1;
    if (value != null && value.GetType() == type) return 3;
    if (type == typeof(object) || value == null && !type.IsValueType) return 1;
    if (type.IsInstanceOfType(value)) return 2;
    TypeCode code = type.IsEnum ? TypeCode.Object : Type.GetTypeCode(type);
    return code == TypeCode.String || code == TypeCode.Boolean || code >= TypeCode.SByte && code <= TypeCode.Decimal ? 0 : -1;
  }

  internal static object Coerce(object value, Type type) {
    if (type == typeof(object) || type.IsInstanceOfType(value) || value == null && !type.IsValueType) return value;
    if (type == typeof(string)) return Convert.ToString(value, true);
    if (type == typeof(bool)) return Convert.ToBoolean(value, true);
    return System.Convert.ChangeType(Convert.ToNumber(value), type);
  }

  private static bool IsParams(ParameterInfo parameter) {
    return parameter.IsDefined(typeof(ParamArrayAttribute));
  }

  // Calls the overload that the arguments fit best; extra arguments are dropped, missing ones undefined.
  internal static object Invoke(MethodInfo[] methods, object target, object[] arguments) {
    MethodInfo best = null;
    int bestScore = int.MinValue;
    foreach (MethodInfo method in methods) {
      ParameterInfo[] parameters = method.GetParameters();
      int fixedCount = parameters.Length > 0 && IsParams(parameters[^1]) ? parameters.Length - 1 : parameters.Length;
      int score = fixedCount < parameters.Length && arguments.Length >= fixedCount ? -1 : -10 * Math.Abs(fixedCount - arguments.Length);
      for (int i = 0; i < fixedCount && score > int.MinValue; i++) {
        int fit = Fit(i < arguments.Length ? arguments[i] : null, parameters[i].ParameterType);
        score = fit < 0 ? int.MinValue : score + fit;
      }
      if (score > bestScore) { best = method; bestScore = score; }
    }
    if (best == null) throw new MissingMethodException("Object doesn't support this property or method");
    ParameterInfo[] bestParameters = best.GetParameters();
    object[] values = new object[bestParameters.Length];
    for (int i = 0; i < values.Length; i++) {
      if (IsParams(bestParameters[i])) {
        values[i] = arguments.Skip(i).ToArray();
        break;
      }
      values[i] = Coerce(i < arguments.Length ? arguments[i] : null, bestParameters[i].ParameterType);
    }
    return best.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
  }
}

// A method of a .NET or host object, or of JScript's String (static, this first), as a function value.
internal sealed class HostMethod : ScriptFunction {
  private readonly MethodInfo[] methods;
  private readonly bool thisFirst;

  internal HostMethod(MethodInfo[] methods, bool thisFirst) {
    this.methods = methods;
    this.thisFirst = thisFirst;
  }

  internal override object Call(object thisob, object[] arguments) {
    return thisFirst ? LateBinding.Invoke(methods, null, arguments.Prepend(thisob).ToArray()) : LateBinding.Invoke(methods, thisob, arguments);
  }
}

}
