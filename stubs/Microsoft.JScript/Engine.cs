// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): the engine, the global
// scope that a compiled script derives from, and the few helpers the compiled winfire script calls.
using System;
using System.Collections.Generic;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript.Vsa {

public sealed class VsaEngine {
  private readonly Stack<object> scriptObjects = new Stack<object>();

  public static GlobalScope CreateEngineAndGetGlobalScope(bool fast, string[] assemblyNames) {
    VsaEngine engine = new VsaEngine();
    GlobalScope scope = new GlobalScope(null, engine);
    engine.PushScriptObject(scope);
    return scope;
  }

  public void PushScriptObject(object scriptObject) {
    scriptObjects.Push(scriptObject);
  }

  public object ScriptObjectStackTop() {
    return scriptObjects.Peek();
  }
}

}

namespace Microsoft.JScript {

public interface IActivationObject {
  object GetDefaultThisObject();
  GlobalScope GetGlobalScope();
}

public class GlobalScope : IActivationObject {
  public VsaEngine engine;
  private readonly GlobalScope parent;

  public GlobalScope(GlobalScope parent, VsaEngine engine) {
    this.parent = parent;
    this.engine = engine;
  }

  public object GetDefaultThisObject() {
    return this;
  }

  public GlobalScope GetGlobalScope() {
    return parent == null ? this : parent.GetGlobalScope();
  }
}

// `import System': names are bound when compiled, so nothing is left to do at run time.
public static class Import {
  public static void JScriptImport(string name, VsaEngine engine) { }
}

// The value a script's catch(err) sees.
public static class Try {
  public static object JScriptExceptionValue(object e, VsaEngine engine) {
    return new ErrorObject(((Exception)e).Message);
  }
}

public sealed class ErrorObject {
  internal ErrorObject(string message) { this.message = message; }

  public string name => "Error";

  public string message { get; }
}

// print()
public static class ScriptStream {
  public static void WriteLine(string text) {
    Console.Out.WriteLine(text);
  }
}

// An argument left out.
public sealed class Missing {
  public static readonly Missing Value = new Missing();

  private Missing() { }
}

}
