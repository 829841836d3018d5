// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): function objects bound to
// the static methods that the JScript .NET compiler emitted, and the attributes it put on them.
using System;
using System.Reflection;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript {

/// <summary>
/// This stub's function objects only forward calls to a static method through reflection, with no
/// scope or closure state of their own.
/// </summary>
public abstract class ScriptFunction {
  internal abstract object Call(object thisob, object[] arguments);

  public object call(object thisArg, params object[] arguments) {
    return Call(thisArg, arguments);
  }
}

// Calls its method with (this, engine, arguments...): extra arguments dropped, missing ones undefined.
public class FunctionObject : ScriptFunction {
  private readonly MethodInfo method;
  private readonly VsaEngine engine;

  internal FunctionObject(RuntimeTypeHandle type, string methodName, VsaEngine engine) {
    Type declaringType = Type.GetTypeFromHandle(type);
    method = declaringType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static)
      ?? throw new MissingMethodException(declaringType.FullName, methodName);
    this.engine = engine;
  }

  internal override object Call(object thisob, object[] arguments) {
    object[] values = new object[method.GetParameters().Length];
    values[0] = thisob;
    values[1] = engine;
    Array.Copy(arguments, 0, values, 2, Math.Min(arguments.Length, values.Length - 2));
    return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, values, null);
  }
}

public sealed class Closure : ScriptFunction {
  private readonly FunctionObject function;

  public Closure(FunctionObject function) { this.function = function; }

  internal override object Call(object thisob, object[] arguments) {
    return function.Call(thisob, arguments);
  }
}

public static class FunctionDeclaration {
  /// <summary>
  /// This stub keeps only the method name and the engine and ignores the other arguments, such as
  /// the formal parameters and the source text. The JScript runtime builds its function object from
  /// them.
  /// </summary>
  public static FunctionObject JScriptFunctionDeclaration(RuntimeTypeHandle handle, string name, string method_name, string[] formal_parameters, JSLocalField[] fields, bool must_save_stack_locals, bool hasArgumentsObject, string text, object declaringObject, VsaEngine engine) {
    return new FunctionObject(handle, method_name, engine);
  }
}

public static class FunctionExpression {
  public static FunctionObject JScriptFunctionExpression(RuntimeTypeHandle handle, string name, string method_name, string[] formal_params, JSLocalField[] fields, bool must_save_stack_locals, bool hasArgumentsObject, string text, VsaEngine engine) {
    return new FunctionObject(handle, method_name, engine);
  }
}

public sealed class JSLocalField {
  public JSLocalField(string name, RuntimeTypeHandle type, int slotNumber) { }
}

[Flags]
public enum JSFunctionAttributeEnum { HasThisObject = 1, HasEngine = 2, IsNested = 4 }

[AttributeUsage(AttributeTargets.Method)]
public sealed class JSFunctionAttribute : Attribute {
  public JSFunctionAttribute(JSFunctionAttributeEnum value) { }
}

}
