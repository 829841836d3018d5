using Microsoft.JScript;
using Microsoft.JScript.Vsa;

// The start of the compiled script: what the JScript .NET compiler adds to an executable.
public class JScriptMain {

public static void Main(string[] args){
GlobalScope globalScope = VsaEngine.CreateEngineAndGetGlobalScope(true, new string[0]);
FirewallRuleTool script = new FirewallRuleTool(globalScope);
globalScope.engine.PushScriptObject(script);
script.InitializeGlobals();
}

}
