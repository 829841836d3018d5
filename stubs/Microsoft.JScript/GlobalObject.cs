// Stand-in for part of the JScript .NET runtime (Microsoft.JScript.dll): the global constructors
// and functions that the compiled winfire script calls (Array, RegExp, Enumerator, VBArray,
// ActiveXObject, ScriptEngineMajorVersion).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.JScript {

public static class GlobalObject {
  public static readonly ArrayConstructor Array = new ArrayConstructor();
  public static readonly RegExpConstructor RegExp = new RegExpConstructor();
  public static readonly EnumeratorConstructor Enumerator = new EnumeratorConstructor();
  public static readonly VBArrayConstructor VBArray = new VBArrayConstructor();
  public static readonly ActiveXObjectConstructor ActiveXObject = new ActiveXObjectConstructor();

  // The JScript .NET version this runtime stands in for: the assembly's major version.
  public static int ScriptEngineMajorVersion() {
    return typeof(GlobalObject).Assembly.GetName().Version.Major;
  }
}

public sealed class ArrayConstructor {
  public ArrayObject Invoke(params object[] args) {
    return new ArrayObject(args);
  }
}

public sealed class RegExpConstructor {
  public RegExpObject Invoke(params object[] args) {
    string flags = args.Length > 1 ? Convert.ToString(args[1], true) : "";
    // Only the 'i' flag has any effect. The 'm' flag, which JScript uses for multiline matching,
    // and the 'g' flag are both ignored.
    RegexOptions options = RegexOptions.ECMAScript | (flags.Contains('i') ? RegexOptions.IgnoreCase : RegexOptions.None);
    return new RegExpObject(new Regex(Convert.ToString(args[0], true), options));
  }
}

public sealed class RegExpObject {
  private readonly Regex regex;

  internal RegExpObject(Regex regex) { this.regex = regex; }

  public bool test(object input) {
    return regex.IsMatch(Convert.ToString(input, true));
  }
}

public sealed class EnumeratorConstructor {
  public EnumeratorObject CreateInstance(params object[] args) {
    return new EnumeratorObject(((IEnumerable)args[0]).GetEnumerator());
  }
}

public sealed class EnumeratorObject {
  private readonly IEnumerator enumerator;
  private bool end;

  internal EnumeratorObject(IEnumerator enumerator) {
    this.enumerator = enumerator;
    moveNext();
  }

  public bool atEnd() {
    return end;
  }

  public void moveNext() {
    end = !enumerator.MoveNext();
  }

  public object item() {
    return end ? null : enumerator.Current;
  }
}

public sealed class VBArrayConstructor {
  public object CreateInstance(params object[] args) {
    return new VBArrayObject((System.Array)args[0]);
  }
}

public sealed class VBArrayObject {
  private readonly System.Array array;

  internal VBArrayObject(System.Array array) { this.array = array; }

  public ArrayObject toArray() {
    return new ArrayObject(array.Cast<object>());
  }
}

// Creates the stand-in class in this assembly that carries the ProgID, matched ignoring case.
public sealed class ActiveXObjectConstructor {
  /// <summary>
  /// The ProgID is searched for only among this assembly's types, never in the COM registry. A
  /// second argument, which JScript uses to name a remote server, is ignored.
  /// </summary>
  public object CreateInstance(params object[] args) {
    string progId = Convert.ToString(args[0], true);
    Type server = typeof(GlobalObject).Assembly.GetTypes().FirstOrDefault(type =>
      string.Equals(type.GetCustomAttribute<ProgIdAttribute>()?.Value, progId, StringComparison.OrdinalIgnoreCase));
    if (server == null) throw new COMException("Automation server can't create object: " + progId);
    return Activator.CreateInstance(server);
  }
}

}
