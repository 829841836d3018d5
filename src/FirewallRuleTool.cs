/*
 * Implements a command-line tool that lists network connection names, shows the active firewall
 * profiles, and shows, adds or deletes Windows Firewall rules through the HNetCfg.FwPolicy2 and
 * HNetCfg.FWRule COM objects. InitializeGlobals registers each script function with the JScript
 * engine, sets every option field to its default and then runs Main. Main fills InterfaceArray
 * from the shell's network connections folder, binds the console writers, and has ParseArgs turn
 * /key:value arguments into the static o_* and usr* fields. It then runs at most one action,
 * picked by the first set flag in a fixed order, and every action reads its settings from that
 * shared static state. ShowUsage prints help and ends the process, so a failed check stops all
 * later work.
 */
using System;
using Microsoft.JScript;
using System.Runtime.CompilerServices;
using Convert = Microsoft.JScript.Convert;

	/// <summary>
	/// Global scope for the script: all program state lives in public static fields, and every
	/// function is a static method that takes the JScript this object and the engine as its first
	/// two parameters.
	/// </summary>
	[CompilerGlobalScope]
public class FirewallRuleTool: Microsoft.JScript.GlobalScope {
	
/// <summary>
/// Passes the parent's engine to the base scope; InitializeGlobals later uses that engine field to
/// register the functions and to call Main.
/// </summary>
public FirewallRuleTool(Microsoft.JScript.GlobalScope parent) 
    : base(parent, parent.engine){
}



/// <summary>
/// ScriptFunction objects created in InitializeGlobals, one per script function, each carrying the
/// function's name, parameters, locals and JScript source text; the static C# methods further down
/// are what the code itself calls directly.
/// </summary>
public static Microsoft.JScript.ScriptFunction MainFunction;

public static Microsoft.JScript.ScriptFunction ParseArgsFunction;

public static Microsoft.JScript.ScriptFunction ShowUsageFunction;

public static Microsoft.JScript.ScriptFunction Interface2ArrayFunction;

public static Microsoft.JScript.ScriptFunction IsConnFunction;

public static Microsoft.JScript.ScriptFunction ConShowFunction;


public static Microsoft.JScript.ScriptFunction RuleShowFunction;

public static Microsoft.JScript.ScriptFunction RuleAddFunction;

public static Microsoft.JScript.ScriptFunction RuleDelFunction;

public static Microsoft.JScript.ScriptFunction GetProfilesFunction;

public static Microsoft.JScript.ScriptFunction VArrayFunction;


public static Microsoft.JScript.ScriptFunction JSArrayFunction;

public static Microsoft.JScript.ScriptFunction MapFunction;

public static Microsoft.JScript.ScriptFunction ForEachFunction;

public static Microsoft.JScript.ScriptFunction IndexOfFunction;

public static Microsoft.JScript.ScriptFunction EchoFunction;

public static Microsoft.JScript.ScriptFunction QuitFunction;

public static Microsoft.JScript.ScriptFunction ExitFunction;

public static Microsoft.JScript.ScriptFunction ArgNamesFunction;

public static Microsoft.JScript.ScriptFunction InitConsoleFunction;

/// <summary>
/// Banner text; ShowUsage prints HEAD, then ScriptName, then HELP, then MORE as one string.
/// </summary>
public static Object HEAD;

public static Object HELP;

/// <summary>
/// Long help for the /rule-add parameters; ShowUsage sets it to an empty string before printing
/// when it reports an error, so error output carries only the short option list.
/// </summary>
public static Object MORE;

/// <summary>
/// Names of the network connections found by interface2array; conShow prints them and
/// CheckInterfaceExists validates /interf names against them, so it must be filled before ParseArgs
/// runs.
/// </summary>
public static Object InterfaceArray;

/// <summary>
/// Action flags and option values written by ParseArgs: switch options hold booleans, valued
/// options hold the text after the colon (or undefined when no colon was given), and Main, ruleShow
/// and ruleAdd read them.
/// </summary>
public static Object o_conShow;

/// <summary>
/// Filter for /con-show; starts as JScript null and is treated by EchoIfMatchesFilter as a
/// case-insensitive regular expression when set.
/// </summary>
public static Object usrConsub;

public static Object o_profShow;

public static Object o_ruleAdd;

public static Object o_ruleDel;

public static Object o_ruleShow;

/// <summary>
/// Rule name given to /rule-del or /rule-show; ruleShow shows every rule when it is null or
/// undefined, and ruleDel receives it as its sRule argument.
/// </summary>
public static Object usrRule;

/// <summary>
/// /long and /grep both turn on the detailed listing in ruleShow; /grep also prefixes each detail
/// row with the rule name.
/// </summary>
public static Object o_long;

public static Object o_grep;

public static Object o_sep;

public static Object o_actBlock;

public static Object o_actAllow;

public static Object o_app;

public static Object o_desc;

public static Object o_dirIn;

public static Object o_dirOut;

public static Object o_edge;

public static Object o_enab;

public static Object o_group;

public static Object o_icmptype;

/// <summary>
/// Comma-separated connection list from /if or /interf; an empty string counts as false, which is
/// how ruleShow, ruleAdd and ParseArgs tell that no list was given.
/// </summary>
public static Object o_interf;

/// <summary>
/// Array made by isConn from splitting o_interf on commas; ruleShow keeps a rule only if one of
/// these names is among the rule's own interfaces.
/// </summary>
public static Object usrInterfaceArray;

public static Object o_itypeRemote;

public static Object o_itypeLan;

public static Object o_itypeAll;

public static Object o_itypeWless;

public static Object o_localAddr;

public static Object o_localPort;

public static Object o_name;

public static Object o_profDomain;

public static Object o_profPrivate;

public static Object o_profPublic;

public static Object o_protTcp;

public static Object o_protUdp;

public static Object o_protIcmpv4;

public static Object o_protIcmpv6;

public static Object o_remoAddr;

public static Object o_remoPort;

public static Object o_service;

/// <summary>
/// Numeric codes of the firewall API's action, direction, profile and protocol values; ruleAdd
/// writes them to new rules and ruleShow compares rule properties against them.
/// </summary>
public static Object NET_FW_ACTION_BLOCK;

public static Object NET_FW_ACTION_ALLOW;

public static Object NET_FW_ACTION_MAX;

public static Object NET_FW_RULE_DIR_IN;

public static Object NET_FW_RULE_DIR_OUT;

public static Object NET_FW_RULE_DIR_MAX;

public static Object NET_FW_PROFILE2_DOMAIN;

public static Object NET_FW_PROFILE2_PRIVATE;

public static Object NET_FW_PROFILE2_PUBLIC;

public static Object NET_FW_IP_PROTOCOL_TCP;

public static Object NET_FW_IP_PROTOCOL_UDP;

public static Object NET_FW_IP_PROTOCOL_ICMPv4;

public static Object NET_FW_IP_PROTOCOL_ICMPv6;

/// <summary>
/// Command-line arguments without the program path; argNames splits them into ArgsKey and
/// ArgsKeyVal, which stay parallel (same index, same argument), and ArgsUnnamed for arguments that
/// do not start with a slash.
/// </summary>
public static Object Args;

public static Object ArgsKey;

public static Object ArgsKeyVal;

public static Object ArgsUnnamed;

/// <summary>
/// Full path of the running program and its file name after the last backslash; ScriptName is shown
/// in the usage text.
/// </summary>
public static Object ScriptPath;

public static Object ScriptName;

/// <summary>
/// Console writers bound by InitConsole; only ShowUsage writes through them, picking StdErr for
/// errors, while all other output goes through echo.
/// </summary>
public static Object StdOut;

public static Object StdErr;



/// <summary>
/// Runs the whole program: registers the functions, sets defaults for every global, then calls
/// Main, so by the time Main runs every option holds its default value rather than undefined.
/// </summary>
public object InitializeGlobals(){
// Plus operators used below to derive the outbound and max direction codes from the inbound one.
Plus dirOutPlus = new Plus();
Plus dirMaxPlus = new Plus();
// Each FunctionDeclaration call pairs a script function name with its parameter list, typed locals
// and JScript source text, and keeps the resulting ScriptFunction in the matching static field.
MainFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "Main", "Main", new string[0], new JSLocalField[0], false, false, "function Main(){\r\n\r\n  interface2array();\r\n\r\n  InitConsole();\r\n  ParseArgs();\r\n\r\n  if(o_conShow){\r\n    conShow();\r\n    return; \r\n  }\r\n\r\n  if(o_profShow){\r\n    ruleShow();  \r\n    return; \r\n  }\r\n\r\n  if(o_ruleAdd){\r\n    ruleAdd();\r\n    return; \r\n  }\r\n\r\n  if(o_ruleDel){\r\n    ruleDel(usrRule);\r\n    return; \r\n  }\r\n\r\n  if(o_ruleShow){\r\n    ruleShow();      \r\n    return; \r\n  }\r\n  \r\n}", null, engine);
ParseArgsFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "ParseArgs", "ParseArgs", new string[0], new JSLocalField[]{new JSLocalField("i", typeof(double).TypeHandle, (byte)0),
new JSLocalField("val", typeof(object).TypeHandle, (byte)1)}, false, false, "function ParseArgs(){\r\n\r\n\r\n  argNames();\r\n\r\n\r\n  // No named args triggers help\r\n  //if(WScript.Arguments.named.Count==0)\r\n  if(ArgsKey.length==0)\r\n    ShowUsage(null) ;\r\n\r\n  // UnNamed args\r\n  //if(WScript.Arguments.Unnamed.Count>0)\r\n  if(ArgsUnnamed.length>0)\r\n    ShowUsage(\"Wrong arguments. Note: options start with a leading `/\\'.\") ;\r\n\r\n \r\n  // Named args\r\n  //var argsNamed=WScript.Arguments.Named;\r\n  //for (var e =new Enumerator(argsNamed); !e.atEnd(); e.moveNext()) {\r\n  //  var val=argsNamed(e.item());    \r\n  //  switch (e.item()){\r\n  for (var i = 0; i < ArgsKey.length; i++){\r\n    var val=ArgsKeyVal[i];    \r\n    switch (ArgsKey[i]){\r\n    \r\n      case \"cs\" : case \"con-show\":   o_conShow=true;   usrConsub=val;  break;\r\n      case \"ps\" : case \"prof-show\":  o_profShow=true;                  break;\r\n      // `/ra' names the rule once, if no /rule-add does; else it is /remo-addr\r\n      case (o_ruleAdd || indexOf(ArgsKey, \"rule-add\")>-1 ? null : \"ra\") : case \"rule-add\":   o_ruleAdd=true;   o_name=val;     break;\r\n      case \"rd\" : case \"rule-del\":   o_ruleDel=true;   usrRule=val;    break;\r\n      case \"rs\" : case \"rule-show\":  o_ruleShow=true;  usrRule=val; if(val!=null) o_long=true; break;\r\n\r\n      case \"long\":       o_long=true;                    break;\r\n      case \"grep\":       o_grep=true;    o_long=true;    break;\r\n      case \"sep\":        o_sep=true;                     break;\r\n\r\n      case \"h\":    ShowUsage(null);   break;\r\n      case \"help\": ShowUsage(null);   break;\r\n\r\n      //rule-add parameters \r\n      case \"blk\" : case \"act-block\":    o_actBlock=true;       break; \r\n      case \"act-allow\":                 o_actAllow=true;       break; \r\n      case \"app\":                       o_app=val;             break; \r\n      case \"desc\":                      o_desc=val;            break; \r\n      case \"dir-in\":                    o_dirIn=true;          break; \r\n      case \"dir-out\":                   o_dirOut=true;         break; \r\n      case \"edge\":                      o_edge=true;           break; \r\n      case \"enab\":                      o_enab=true;           break; \r\n      case \"group\":                     o_group=val;           break; \r\n      case \"icmptype\":                  o_icmptype=val;        break; \r\n      case \"if\": case \"interf\":         o_interf=val;          break; \r\n      case \"itype-remote\":              o_itypeRemote=true;    break; \r\n      case \"itype-lan\":                 o_itypeLan=true;       break; \r\n      case \"itype-all\":                 o_itypeAll=true;       break; \r\n      case \"itype-wless\":               o_itypeWless=true;     break; \r\n      case \"la\": case \"local-addr\":     o_localAddr=val;       break; \r\n      case \"lp\": case \"local-port\":     o_localPort=val;       break; \r\n      case \"prof-domain\":               o_profDomain=true;     break; \r\n      case \"prof-private\":              o_profPrivate=true;    break; \r\n      case \"prof-public\":               o_profPublic=true;     break; \r\n      case \"tcp\": case \"prot-tcp\":      o_protTcp=true;        break; \r\n      case \"udp\": case \"prot-udp\":      o_protUdp=true;        break; \r\n      case \"icmp4\": case \"prot-icmpv4\": o_protIcmpv4=true;     break; \r\n      case \"icmp6\": case \"prot-icmpv6\": o_protIcmpv6=true;     break; \r\n      case \"ra\": case \"remo-addr\":      o_remoAddr=val;        break; \r\n      case \"rp\": case \"remo-port\":      o_remoPort=val;        break; \r\n      case \"service\":                   o_service=val;         break; \r\n      \r\n      //default:  ShowUsage(\"Unused option: \" +  e.item());\r\n      default:  ShowUsage(\"Unused option: \" +  ArgsKey[i]);\r\n\r\n    }\r\n  }\r\n\r\n  //Check conn/inter if asked\r\n  if(o_interf) isConn(o_interf)\r\n\r\n}", null, engine);
ShowUsageFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "ShowUsage", "ShowUsage", new string[] { "error"}, new JSLocalField[]{new JSLocalField("error", typeof(object).TypeHandle, (byte)0),
new JSLocalField("out", typeof(object).TypeHandle, (byte)1)}, false, false, "function ShowUsage(error){\r\n\r\n  var out=(error ==null) ? StdOut : StdErr ;\r\n  if(error !=null) {\r\n    out.WriteLine(error + \"\\n\");\r\n    MORE=\"\";\r\n  }\r\n  out.Write(HEAD + ScriptName + HELP + MORE);\r\n  echo(\"JScript major version: \" + ScriptEngineMajorVersion() );\r\n  quit();\r\n\r\n}", null, engine);
Interface2ArrayFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "interface2array", "interface2array", new string[0], new JSLocalField[]{new JSLocalField("NETWORK_CONNECTIONS", typeof(double).TypeHandle, (byte)0),
new JSLocalField("oShell", typeof(object).TypeHandle, (byte)1),
new JSLocalField("oFolder", typeof(object).TypeHandle, (byte)2),
new JSLocalField("cFolder", typeof(object).TypeHandle, (byte)3),
new JSLocalField("e", typeof(EnumeratorObject).TypeHandle, (byte)4)}, false, false, "function interface2array (){\r\n  var NETWORK_CONNECTIONS = 0x31;\r\n  var oShell = new ActiveXObject(\"shell.application\");\r\n  var oFolder = oShell.Namespace(int(NETWORK_CONNECTIONS));\r\n  var cFolder = oFolder.items();  \r\n  for (var e = new Enumerator(cFolder); !e.atEnd(); e.moveNext()) \r\n    InterfaceArray.push(e.item().name);\r\n}", null, engine);
IsConnFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "isConn", "isConn", new string[] { "sCons"}, new JSLocalField[]{new JSLocalField("sCons", typeof(object).TypeHandle, (byte)0)}, false, false, "function isConn (sCons){\r\n  usrInterfaceArray = sCons.split(\",\");\r\n  forEach(usrInterfaceArray, function(item) {\r\n    if(indexOf(InterfaceArray, item)==-1)\r\n      ShowUsage(\"Connection/Interface \" + item + \" does not exist\");\r\n  })\r\n}", null, engine);
ConShowFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "conShow", "conShow", new string[0], new JSLocalField[0], false, false, "function conShow (){\r\n  Map(InterfaceArray, function(item){\r\n//XXXXX consider to join next lines\r\n    if(usrConsub==null) echo(item);\r\n//    else if(RegExp(usrConsub, \"i\").test(item)) echo(\"\\\"\\\"\" + item + \"\\\"\\\"\" );\r\n    else if(RegExp(usrConsub, \"i\").test(item)) echo( item  );\r\n  });\r\n}", null, engine);
RuleShowFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "ruleShow", "ruleShow", new string[0], new JSLocalField[]{new JSLocalField("oFwPolicy2", typeof(object).TypeHandle, (byte)0),
new JSLocalField("isUsrCon", typeof(bool).TypeHandle, (byte)1),
new JSLocalField("isUsrRule", typeof(bool).TypeHandle, (byte)2),
new JSLocalField("oRules", typeof(object).TypeHandle, (byte)3),
new JSLocalField("e", typeof(EnumeratorObject).TypeHandle, (byte)4),
new JSLocalField("rule", typeof(object).TypeHandle, (byte)5),
new JSLocalField("str", typeof(object).TypeHandle, (byte)6),
new JSLocalField("name", typeof(object).TypeHandle, (byte)7),
new JSLocalField("arRuleInterfaces", typeof(object).TypeHandle, (byte)8),
new JSLocalField("i", typeof(double).TypeHandle, (byte)9)}, false, false, "function ruleShow(){\r\n\r\n  // Create the FwPolicy2 object\r\n  var oFwPolicy2= new ActiveXObject(\"HNetCfg.FwPolicy2\");\r\n\r\n\r\n  // The returned 'CurrentProfiles' bitmask can have more than 1 bit set if multiple profiles \r\n  //   are active or current at the same time\r\n  if(o_profShow){\r\n    echo(\"Active profile(s): \" +  getProfiles(oFwPolicy2.CurrentProfileTypes)  );\r\n    return;\r\n  }\r\n\r\n  // Does Connection or Rule match user? \r\n  var isUsrCon,   //True if a) user did not required a specific connection \r\n                  //        b) this rule is relative to the user asked connection \r\n                  \r\n      isUsrRule; //True if a) user did not required a specific rule\r\n                 //        b) this rule is the user asked rule\r\n\r\n\r\n  // Get the Rules object\r\n  var oRules= oFwPolicy2.Rules;\r\n\r\n  //loop over rules \r\n  for (var e = new Enumerator(oRules); !e.atEnd(); e.moveNext()) {\r\n\r\n    isUsrCon=false;  isUsrRule=false;\r\n\r\n    var rule=e.item(),\r\n        str= rule.name,\r\n        name= \"\",\r\n\r\n        // If the rule is per interface(s) set them in array \r\n        arRuleInterfaces= (rule.Interfaces==null) ? null : JSArray(rule.Interfaces) ;\r\n\r\n\r\n    //If user didn't ask for a rule or this is the asked rule  => show current rule \r\n    if(usrRule==null || usrRule==rule.Name) isUsrRule=true;\r\n\r\n    //If user didn't ask for conn => show current rule\r\n    if(!o_interf) isUsrCon=true;\r\n\r\n    //if user asked for conn, but rule is general => do not show it \r\n    else if(o_interf && !arRuleInterfaces) isUsrCon=false;\r\n    //else => check if con is relative to current rule\r\n    else \r\n      for (var i = 0; i < usrInterfaceArray.length; i++) {\r\n        if(indexOf(arRuleInterfaces, usrInterfaceArray[i])>-1) {\r\n        isUsrCon=true;\r\n        break;\r\n      }}\r\n    \r\n\r\n\r\n    // If this is not user compatible skip to next\r\n    if(!isUsrCon || !isUsrRule) continue;\r\n\r\n    //Prefix rows with \"<rulename>==\"\r\n    if(o_grep) {\r\n      str+=\"==\"\r\n      name=str;\r\n    }\r\n\r\n    //long rule listing\r\n    if(o_long){\r\n      str+=\r\n      \"\\n\"+name+ \"Description:\\t\\t\" + rule.Description +\r\n      \"\\n\"+name+ \"Profiles:\\t\\t\" + getProfiles(rule.Profiles) +\r\n      \"\\n\"+name+ \"Application Name:\\t\" + rule.ApplicationName + \r\n      \"\\n\"+name+ \"Service Name:\\t\\t\" + rule.ServiceName +\r\n      \"\\n\"+name+ \"Protocol:\\t\\t\" ; //...\r\n\r\n      switch (rule.Protocol){\r\n        case NET_FW_IP_PROTOCOL_TCP:    str+=\"TCP\"; break; \r\n        case NET_FW_IP_PROTOCOL_UDP:    str+=\"UDP\"; break; \r\n        case NET_FW_IP_PROTOCOL_ICMPv4: str+=\"UDP4\"; break; \r\n        case NET_FW_IP_PROTOCOL_ICMPv6: str+=\"UDP6\"; break; \r\n        default:  str+=rule.Protocol; break; \r\n      }\r\n\r\n      // showports\r\n      if(rule.Protocol == NET_FW_IP_PROTOCOL_TCP || rule.Protocol == NET_FW_IP_PROTOCOL_UDP){\r\n        str+=\r\n        \"\\n\"+name+ \"Local Ports:\\t\\t\" + rule.LocalPorts + \r\n        \"\\n\"+name+ \"Remote Ports:\\t\\t\" + rule.RemotePorts +\r\n        \"\\n\"+name+ \"LocalAddresses:\\t\\t\" + rule.LocalAddresses +\r\n        \"\\n\"+name+ \"RemoteAddresses:\\t\" + rule.RemoteAddresses ;\r\n      }\r\n\r\n\r\n      if(rule.Protocol == NET_FW_IP_PROTOCOL_ICMPv4 || rule.Protocol == NET_FW_IP_PROTOCOL_ICMPv6)\r\n        str+=\"\\n\"+name+ \"ICMP Type and Code:\\t\\t\" + rule.IcmpTypesAndCodes;\r\n\r\n      switch(rule.Direction){\r\n            case NET_FW_RULE_DIR_IN: str+=\"\\n\"+name+ \"Direction:\\t\\tIn\"; break;\r\n            case NET_FW_RULE_DIR_OUT: str+=\"\\n\"+name+ \"Direction:\\t\\tOut\"; break;\r\n      }\r\n\r\n      str+=\r\n      \"\\n\"+name+ \"Enabled:\\t\\t\" + rule.Enabled +\r\n      \"\\n\"+name+ \"Edge Traversal:\\t\\t\" + rule.EdgeTraversal;\r\n\r\n      switch(rule.Action){\r\n            case NET_FW_ACTION_ALLOW: str+=\"\\n\"+name+ \"Action:\\t\\t\\tAllow\"; break;\r\n            case NET_FW_ACTION_BLOCK: str+=\"\\n\"+name+ \"Action:\\t\\t\\tBlock\";\r\n      }\r\n  \r\n\r\n      str+=\r\n      \"\\n\"+name+ \"Grouping:\\t\\t\" + rule.Grouping + \r\n      \"\\n\"+name+ \"Interface Types:\\t\" + rule.InterfaceTypes ;\r\n\r\n      //Print conn/interface names if available\r\n      if(arRuleInterfaces!=null){\r\n        str+=\"\\n\"+name+ \"Interfaces:\\t\\t\" + arRuleInterfaces.join();\r\n      }\r\n      else\r\n        str+=\"\\n\"+name+ \"Interfaces:\\t\\tAll\"; \r\n\r\n    }\r\n\r\n    echo(str);\r\n    if(o_sep) echo(\"=====\");\r\n   }\r\n}", null, engine);
RuleAddFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "ruleAdd", "ruleAdd", new string[0], new JSLocalField[]{new JSLocalField("oFwPolicy", typeof(object).TypeHandle, (byte)0),
new JSLocalField("oFWRule", typeof(object).TypeHandle, (byte)1),
new JSLocalField("oRules", typeof(object).TypeHandle, (byte)2),
new JSLocalField("err:0", typeof(object).TypeHandle, (byte)3),
new JSLocalField("lProf", typeof(object).TypeHandle, (byte)4),
new JSLocalField("itype", typeof(string).TypeHandle, (byte)5)}, false, false, "function ruleAdd(){\r\n\r\n  var oFwPolicy       = new ActiveXObject(\"HNetCfg.FwPolicy2\"),\r\n      oFWRule         = new ActiveXObject(\"HNetCfg.FWRule\"),\r\n      oRules = oFwPolicy.Rules;\r\n\r\n  if(!o_name)\r\n    ShowUsage(\"/rule-add requires /name\");\r\n\r\n  oFWRule.Name = o_name;\r\n  //if(o_desc!=\"\")\r\n  oFWRule.Description = o_desc;\r\n\r\n  //Note: A Protocol property must be set before the LocalPorts or RemotePorts!\r\n  if(o_protTcp)\r\n    oFWRule.Protocol  = NET_FW_IP_PROTOCOL_TCP;\r\n  if(o_protUdp)        \r\n    oFWRule.Protocol  = NET_FW_IP_PROTOCOL_UDP;\r\n  if(o_protIcmpv4)     \r\n    oFWRule.Protocol  = NET_FW_IP_PROTOCOL_ICMPv4;\r\n   if(o_protIcmpv6)\r\n     oFWRule.Protocol = NET_FW_IP_PROTOCOL_ICMPv6;    \r\n\r\n\r\n\r\n  //Local address/port\r\n  try {\r\n    if(o_localAddr!=\"\")\r\n      oFWRule.LocalAddresses = o_localAddr;\r\n    if(o_localPort!=\"\")\r\n      oFWRule.LocalPorts = o_localPort;\r\n  } catch(err) {\r\n    ShowUsage(err.name + \" -- \" + err.message + \"\\nDid you add a proper /prot-* option?\" );\r\n  }\r\n\r\n\r\n  if(o_remoAddr!=\"\")\r\n    oFWRule.RemoteAddresses = o_remoAddr;\r\n  if(o_remoPort!=\"\")\r\n    oFWRule.RemotePorts = o_remoPort;\r\n\r\n  if(o_group!=\"\")\r\n    oFWRule.Grouping = o_group;\r\n\r\n  //Profiles\r\n  var lProf=0;\r\n  if(o_profDomain)  lProf+= NET_FW_PROFILE2_DOMAIN  ;\r\n  if(o_profPrivate) lProf+= NET_FW_PROFILE2_PRIVATE ;\r\n  if(o_profPublic)  lProf+= NET_FW_PROFILE2_PUBLIC  ;\r\n\r\n  if(lProf>0)  oFWRule.Profiles = lProf ;\r\n  else {\r\n    oFWRule.Profiles = oFwPolicy.CurrentProfileTypes;\r\n    echo(\"Using profile: \" + getProfiles(oFwPolicy.CurrentProfileTypes));\r\n  }\r\n\r\n  if(o_interf)\r\n    oFWRule.Interfaces = VArray(o_interf.split(\",\")); \r\n  echo(\"if: \"+o_interf);\r\n\r\n  var itype=\"\";\r\n  if(o_itypeRemote)\r\n    itype+=\",RemoteAccess\";\r\n  if(o_itypeLan)    \r\n    itype+=\",Lan\";\r\n  if(o_itypeWless)  \r\n    itype+=\",Wireless\";\r\n  if(o_itypeAll)\r\n    itype+=\",All\";\r\n  oFWRule.InterfaceTypes=itype.substr(1);\r\n\r\n  if(o_app!=\"\")\r\n    oFWRule.ApplicationName = o_app;\r\n\r\n  if(o_service!=\"\")\r\n    oFWRule.ServiceName = o_service;\r\n\r\n\r\n  if(o_edge)\r\n    oFWRule.EdgeTraversal = true;\r\n\r\n  if(o_icmptype!=\"\")\r\n    oFWRule.IcmpTypesAndCodes = o_icmptype;\r\n    \r\n\r\n  if(o_dirIn)\r\n    oFWRule.Direction = NET_FW_RULE_DIR_IN ;\r\n  if(o_dirOut)          \r\n    oFWRule.Direction = NET_FW_RULE_DIR_OUT ;\r\n\r\n  if(o_actAllow)\r\n    oFWRule.Action = NET_FW_ACTION_ALLOW ;\r\n  if(o_actBlock)\r\n    oFWRule.Action = NET_FW_ACTION_BLOCK ;\r\n\r\n  if(o_enab)\r\n    oFWRule.Enabled = true ;\r\n\r\n\r\n  //Add the new rule\r\n  oRules.Add(oFWRule);\r\n\r\n}", null, engine);
RuleDelFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "ruleDel", "ruleDel", new string[]{"sRule"}, new JSLocalField[]{new JSLocalField("sRule", typeof(object).TypeHandle, (byte)0),
new JSLocalField("oFwPolicy", typeof(object).TypeHandle, (byte)1),
new JSLocalField("oRules", typeof(object).TypeHandle, (byte)2),
new JSLocalField("countRules", typeof(double).TypeHandle, (byte)3),
new JSLocalField("e", typeof(EnumeratorObject).TypeHandle, (byte)4)}, false, false, "function ruleDel(sRule){\r\n\r\n  var oFwPolicy= new ActiveXObject(\"HNetCfg.FwPolicy2\"),\r\n      oRules = oFwPolicy.Rules,\r\n      countRules=0;\r\n\r\n  for(var e = new Enumerator(oRules); !e.atEnd(); e.moveNext()) \r\n    if(e.item().Name==sRule) countRules++;\r\n  \r\n  if(countRules!=0){\r\n    echo(\"Found \" + countRules + \" time(s) \" +  sRule);\r\n    oRules.Remove(sRule);\r\n    echo(\"Removed one: \" +  sRule);\r\n  }\r\n  else\r\n    echo(\"Unable to find any rule: \" +  sRule);\r\n\r\n}", null, engine);
GetProfilesFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "getProfiles", "getProfiles", new string[] { "CurrentProfiles"}, new JSLocalField[]{new JSLocalField("CurrentProfiles", typeof(object).TypeHandle, (byte)0),
new JSLocalField("strProfiles", typeof(object).TypeHandle, (byte)1),
new JSLocalField("return value", typeof(object).TypeHandle, (byte)2)}, false, false, "function getProfiles(CurrentProfiles){\r\n// The Profiles properties is a bitmask which can have more than 1 bit set if multiple profiles \r\n//   are active or current at the same time\r\n\r\n\r\n    var  strProfiles=\"\";\r\n    if(CurrentProfiles & NET_FW_PROFILE2_DOMAIN)\r\n      strProfiles+=\", Domain Profile\";\r\n\r\n    if(CurrentProfiles & NET_FW_PROFILE2_PRIVATE)\r\n      strProfiles+=\", Private Profile\";\r\n  \r\n    if(CurrentProfiles & NET_FW_PROFILE2_PUBLIC)\r\n      strProfiles+=\", Public Profile\";\r\n\r\n    return(strProfiles.substring(2));\r\n\r\n  }", null, engine);
VArrayFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "VArray", "VArray", new string[] { "jsArray"}, new JSLocalField[]{new JSLocalField("jsArray", typeof(object).TypeHandle, (byte)0),
new JSLocalField("oDict", typeof(object).TypeHandle, (byte)1),
new JSLocalField("i", typeof(double).TypeHandle, (byte)2),
new JSLocalField("return value", typeof(object).TypeHandle, (byte)3)}, false, false, "function VArray(jsArray){\r\n  var oDict = new ActiveXObject( \"Scripting.Dictionary\" );\r\n  for(var i = 0; i < jsArray.length; i++)\r\n      oDict.add(i, jsArray[i]);\r\n    return oDict.Items();\r\n}", null, engine);
JSArrayFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "JSArray", "JSArray", new string[] { "vsArray"}, new JSLocalField[]{new JSLocalField("vsArray", typeof(object).TypeHandle, (byte)0),
new JSLocalField("return value", typeof(object).TypeHandle, (byte)1)}, false, false, "function JSArray(vsArray){\r\n    return new VBArray(vsArray).toArray();\r\n}", null, engine);
MapFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "Map", "Map", new string[]{"arr",
"fun"}, new JSLocalField[]{new JSLocalField("arr", typeof(object).TypeHandle, (byte)0),
new JSLocalField("fun", typeof(object).TypeHandle, (byte)1),
new JSLocalField("newarr", typeof(ArrayObject).TypeHandle, (byte)2),
new JSLocalField("i", typeof(double).TypeHandle, (byte)3),
new JSLocalField("return value", typeof(ArrayObject).TypeHandle, (byte)4)}, false, false, "function Map (arr, fun){\r\n  var newarr=Array();\r\n  for (var i = 0; i < arr.length; i++)\r\n    newarr.push (fun.call(arr, arr[i], i, arr));\r\n  return newarr;   \r\n}", null, engine);
ForEachFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "forEach", "forEach", new string[]{"arr",
"fun"}, new JSLocalField[]{new JSLocalField("arr", typeof(object).TypeHandle, (byte)0),
new JSLocalField("fun", typeof(object).TypeHandle, (byte)1),
new JSLocalField("i", typeof(double).TypeHandle, (byte)2)}, false, false, "function forEach (arr, fun){\r\n  for (var i = 0; i < arr.length; i++)\r\n    fun.call(arr, arr[i], i, arr  );\r\n}", null, engine);
IndexOfFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "indexOf", "indexOf", new string[]{"arr",
"item"}, new JSLocalField[]{new JSLocalField("arr", typeof(object).TypeHandle, (byte)0),
new JSLocalField("item", typeof(object).TypeHandle, (byte)1),
new JSLocalField("i", typeof(double).TypeHandle, (byte)2),
new JSLocalField("return value", typeof(double).TypeHandle, (byte)3)}, false, false, "function indexOf (arr, item){\r\n  for (var i = 0; i < arr.length; i++)\r\n    if (arr[i]===item) return i;\r\n  return -1;\r\n}", null, engine);
EchoFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "echo", "echo", new string[] { "str"}, new JSLocalField[]{new JSLocalField("str", typeof(object).TypeHandle, (byte)0)}, false, false, "function echo(str) {print(str)}", null, engine);
// Imports the System namespace into the engine so that Environment resolves inside the quit, exit
// and argNames script functions registered after it.
Import.JScriptImport("System", engine);
QuitFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "quit", "quit", new string[0], new JSLocalField[0], false, false, "function quit() {Environment.Exit(0)}", null, engine);
ExitFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "exit", "exit", new string[] { "n"}, new JSLocalField[]{new JSLocalField("n", typeof(object).TypeHandle, (byte)0)}, false, false, "function exit(n) {Environment.Exit(n)}", null, engine);
ArgNamesFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "argNames", "argNames", new string[0], new JSLocalField[]{new JSLocalField("i", typeof(double).TypeHandle, (byte)0),
new JSLocalField("col", typeof(object).TypeHandle, (byte)1)}, false, false, "function argNames() {\r\n  //JScript\r\n  @if( @_jscript_version < 6 )\r\n    ScriptPath =WScript.ScriptFullName;\r\n    for (var i = 0; i < WScript.Arguments.length; i++)\r\n      Args.push (WScript.Arguments(i));\r\n  //JScript.Net\r\n  @else \r\n    ScriptPath =Environment.GetCommandLineArgs()[0];\r\n    Args = Environment.GetCommandLineArgs().slice(1); \r\n  @end\r\n\r\n\r\n  ScriptName=ScriptPath.slice(ScriptPath.lastIndexOf('\\\\')+1);\r\n  for (var i = 0; i < Args.length; i++){\r\n    var col=Args[i].indexOf(\":\")\r\n    if(Args[i].charAt(0) == '/'){\r\n      ArgsKey.push(col<0 ? Args[i].slice(1) : Args[i].slice(1, col));\r\n      ArgsKeyVal.push(col<0 ? undefined  : Args[i].slice(col+1));\r\n    }\r\n    else ArgsUnnamed.push(Args[i]);\r\n  }\r\n}", null, engine);
InitConsoleFunction = FunctionDeclaration.JScriptFunctionDeclaration(typeof(FirewallRuleTool).TypeHandle, "InitConsole", "InitConsole", new string[0], new JSLocalField[0], false, false, "function InitConsole() {\r\n  //JScript\r\n  @if( @_jscript_version < 6 )\r\n    StdOut=WScript.StdOut;\r\n    StdErr=WScript.StdErr;\r\n\r\n  //JScript.Net\r\n  @else \r\n    StdOut=Console.Out;\r\n    StdErr=Console.Error;\r\n  @end\r\n\r\n}", null, engine);
// Banner shown at the top of the usage text.
HEAD="Manage Windows Firewall rules per interface   \nby Example Author   \nhttps://repo.example/winfire.js   \n\n";
// Short option list; ShowUsage places ScriptName in front of it, so the text begins with the
// options placeholder that follows the program name.
HELP=" [options]\nUse double quotations for option values containing spaces: /opt:\"my val\"\n\n/h[elp]                 This help\n/cs | /con-show[:SUB]   Show connection names [containing the substring SUB (ignoring case)]\n/ps | /prof-show        Show active profiles\n/ra | /rule-add:NAME    Add rule NAME       \n/rd | /rule-del:NAME    Remove rule NAME\n/rs | /rule-show[:NAME] Without NAME show rules names, else show details for rule NAME\n/long                   With `/rule-show' use details \n/grep                   With `/rule-show' use details and prefix each row with rule name + `=='\n/sep                    Separate rules in rule list with `===='\n";
// Long help for rule-add parameters and a usage example; it is dropped from the output when
// ShowUsage reports an error.
MORE="\n`/rule-add' parameters:\n/blk|/act-block   packets matching rule criteria rule are blocked\n/act-allow        packets matching rule criteria rule are permitted (default)\n/app:APPPATH      traffic generated by app with APPPATH matches this rule. \n                  If `/app' is not given, any program matches this rule.\n/desc:DESC        the rule long decription. Defaults to 'Created by winfire'\n/dir-in           matches inbound network traffic (See Inbound Rules of Advanced Firewall snap-in)\n/dir-out          matches outbound network traffic(See Outbound Rules of Advanced Firewall snap-in)\n/edge             traffic that traverses an edge device, such as a NAT enabled router between\n                  the local and remote computer matches this rule. Valid only with /dir-in.\n                  Cf. `Allow edge traversal` checkbox in the  Advanced Firewall  snap-in.\n/enab             is the rule is currently enabled?\n/group:NAME       Specifies a group name for a set of rules to modify together \n/icmptype:LIST    list of ICMP types and codes separated by semicolon.\n                  \"*\" indicates all ICMP types and codes.\n/if|/interf:LIST  Cnnection/interface list as from `/con-show' to which the rule applies\n                  Separate multiple values with a comma without extra space\n                  If used with `/rule-show', only rules applying to LIST are shown\n/itype-remote     packets passing through a RAS interface types match this rule     \n/itype-lan        packets passing through a lan interface types match this rule     \n/itype-wless      packets passing through a wireless interface types match this rule \n/itype-all        packets passing through any interface types match this rule (default)\n/la|/local-addr:ADDR  packets matching ADDR match this rule.\n                  For inbound packets ADDR is matched againist the Destination IP field.\n                  For outbound packets ADDR is matched againist the Source IP field.\n                  ADDR can be\n                  any:              matches any IP address\n                  IPAddress:        matches only the exact IPv4 or IPv6 IP\n                  \"SUBNET/MASK\":  matches any IPv4/IPv6 part of the SUBNET (mandatory quotes)\n                                    MASK is the number of bits in the subnet mask or the subnet mask itself.\n                  IPStart-IPEnd:     matches any IPv4/IPv6 falling within this range\n                  Multiple entries can be specified in quotes and separating them with a comma and no spaces.\n                  If `/local-addr' is not given the default is any.\n/lp|/local-port:PORT  packets with matching IP port numbers match this rule.\n                  For inbound packets PORT is matched againist the Destination Port IP field.\n                  For outbound packets PORT is matched againist the Source Port IP field.\n                  PORT can be:\n                  any:         matches any value in the port field of the IP packet.\n                  Integer(s):  individual numbers from 0 through 65535, a range,\n                               or a comma-separated list of numbers and ranges.\n                  rpc:         matches inbound TCP packets that are addressed to the listening socket\n                               of an application that correctly registers the port as an RPC listening\n                               port. A rule with this option must also give /prot-*, dir-* options\n                               and possibly /app or /service options\n                  rpc-epmap:   matches inbound TCP packets that are addressed to the dynamic RPC\n                               endpoint mapper service.\n                               It needs the same companion options as `rpc' value' In paricular,\n                               (to ensure only the RPC service can send/receive data) use:,\n                               `/app:%windir%system32svchost.exe /service:rpcss'\n                               If you create a rule /local-port:rpc, then you must also create a rule\n                               with `/local-port:rpc-epmap` enabled, to allow both the incoming request\n                               to the mapper, and the subsequent packets to the ephemeral ports\n                               assigned by the RPC service.\n                  Teredo:      Matches inbound UDP packets that contain Teredo packets.\n                  iphttps:     Matches inbound TCP packets containing HTTPS with embedded IPv6 packets.\n                               iphttps allows IPv6 packets that would otherwise be blocked if sent by\n                               using Teredo, 6to4, or native IPv6.\n                  Multiple entries can be specified in quotes and separating them with a comma and no spaces\n                  If `/local-port' is not specified, the default is any\n/prof-domain      The rule is assigned to the domain profile (*)\n/prof-private     The rule is assigned to the private profile(*)\n/prof-public      The rule is assigned to the public profile (*)\n                  (*) You can use more `/prof-*' options\n                      The rule will be active when the related profiles are active.\n                      If a profile is not specified, the rule is active on any profile.\n/tcp|/prot-tcp    packets whose protocol field tcp match this rule\n/udp|/prot-udp    packets whose protocol field udp match this rule\n/icmp4|/prot-icmpv4 packets whose protocol field icmpv4 match this rule\n/icmp6|/prot-icmpv6 packets whose protocol field icmpv6 match this rule\n/ra|/remo-addr:ADDR  packets matching remote ADDR match this rule.\n                  for outbound packets ADDR is compared to the Destination IP address field\n                  for inbound packets ADDR is compared to the Source IP address field\n                  ADDR can be\n                  any:          Matches any IP address\n                  localsubnet:  Matches any IP address on the same IP subnet as the local computer\n                  dns|dhcp|wins|defaultgateway: Matches the IP address of any computer configured as\n                                                dns, dhcp, wins, default gateway on the local computer\n                  IPAddress, \"SUBNET/MASK\", IPStart-IPEnd:  See `/local-addr'\n                  Multiple entries can be specified as with `/local-addr'\n/rp|/remo-port:PORT  packets with matching IP port numbers match this rule.\n                  For inbound packets PORT is matched againist the Source Port IP field.\n                  For outbound packets PORT is matched againist the Destination Port IP field.\n                  PORT can be:\n                  any:  Matches any value in the port field of the IP packet\n                  Integer(s):  individual numbers from 0 through 65535, a range,\n                               or a comma-separated list of numbers and ranges.\n                  Multiple entries can be specified in quotes and separating them with a comma and no spaces\n                  If `/remo-port' is not specified, the default is any\n/service:SERVICE  traffic generated by service SERVICE matches this rule.\n                  SERVICE is the short name from Services snap-in\n                  If `/service' is not given, any service matches this rule.\n                  If SERVICE is \"*\", then any service, but  not an application, matches this rule\n\nExamples in PowerShell:\n## Add and show LAN TCP rule for a given application\n$lan=.\\winfire /cs:local\n.\\winfire /ra:myrule /app:\"app path\" /tcp /lp:2300 /enab /if:$lan\n.\\winfire /rs:myrule\n\n";
// Defaults: switch options start false and valued options start as empty strings, and ruleAdd only
// copies a valued option onto the new rule when it differs from the empty string.
InterfaceArray=Microsoft.JScript.Globals.ConstructArrayLiteral(new object[0]);
o_conShow=false;
// JScript null, so EchoIfMatchesFilter prints every connection unless /cs:SUB replaces it.
usrConsub=System.DBNull.Value;
o_profShow=false;
o_ruleAdd=false;
o_ruleDel=false;
o_ruleShow=false;
// JScript null, so ruleShow lists all rules unless /rs:NAME gives a name.
usrRule=System.DBNull.Value;
o_long=false;
o_grep=false;
o_sep=false;
o_actBlock=false;
o_actAllow=false;
o_app="";
// Default description written to every new rule unless /desc overrides it; unlike the other valued
// options it is always set.
o_desc="Created by winfire";
o_dirIn=false;
o_dirOut=false;
o_edge=false;
o_enab=false;
o_group="";
o_icmptype="";
o_interf="";
usrInterfaceArray=Microsoft.JScript.Globals.ConstructArrayLiteral(new object[0]);
o_itypeRemote=false;
o_itypeLan=false;
o_itypeAll=false;
o_itypeWless=false;
o_localAddr="";
o_localPort="";
o_name="";
o_profDomain=false;
o_profPrivate=false;
o_profPublic=false;
o_protTcp=false;
o_protUdp=false;
o_protIcmpv4=false;
o_protIcmpv6=false;
o_remoAddr="";
o_remoPort="";
o_service="";
// Block is 0 and allow is 1; ruleShow prints Allow or Block only for these two values.
NET_FW_ACTION_BLOCK=0;
NET_FW_ACTION_ALLOW=1;
NET_FW_ACTION_MAX=2;
NET_FW_RULE_DIR_IN=1;
// Outbound is inbound plus one, so 1 + 1 = 2, and the max value that follows is 2 + 1 = 3.
NET_FW_RULE_DIR_OUT=dirOutPlus.EvaluatePlus(NET_FW_RULE_DIR_IN, 1);
NET_FW_RULE_DIR_MAX=dirMaxPlus.EvaluatePlus(NET_FW_RULE_DIR_OUT, 1);
// Profile codes are single bits (1, 2, 4), so ruleAdd can add them into a mask and getProfiles can
// test them with bitwise AND.
NET_FW_PROFILE2_DOMAIN=1;
NET_FW_PROFILE2_PRIVATE=2;
NET_FW_PROFILE2_PUBLIC=4;
NET_FW_IP_PROTOCOL_TCP=6;
NET_FW_IP_PROTOCOL_UDP=17;
NET_FW_IP_PROTOCOL_ICMPv4=1;
NET_FW_IP_PROTOCOL_ICMPv6=58;
// Empty arrays that argNames fills; they must exist before Main because argNames calls push on
// them.
Args=GlobalObject.Array.Invoke(new object[0]);
ArgsKey=GlobalObject.Array.Invoke(new object[0]);
ArgsKeyVal=GlobalObject.Array.Invoke(new object[0]);
ArgsUnnamed=GlobalObject.Array.Invoke(new object[0]);
// Runs the program; ShowUsage, reached on help or on bad input, ends the process here, before
// InitializeGlobals returns.
FirewallRuleTool.Main(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
// After Main returns, ScriptPath and Args are read from the process command line again: element 0
// for the path and every later element for Args.
ScriptPath=LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetGlobalScope(), Environment.GetCommandLineArgs(), new object[] { 0 }, false, true, engine);
Args=ArrayPrototype.slice(Convert.ToObject2(Environment.GetCommandLineArgs(), engine), engine, 1d, Missing.Value);
return null;
}

/// <summary>
/// Entry point of the script: binds state in a required order, then dispatches on the action flags
/// that ParseArgs set.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void Main(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
// interface2array must run before ParseArgs, because ParseArgs validates /interf names against
// InterfaceArray; InitConsole must run before it too, because ParseArgs may call ShowUsage, which
// writes through StdOut or StdErr.
FirewallRuleTool.interface2array(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
FirewallRuleTool.InitConsole(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
FirewallRuleTool.ParseArgs(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
// Only the first set flag in this order runs: con-show, prof-show, rule-add, rule-del, rule-show;
// with options but no action flag (for example only /long) nothing is printed.
if(Convert.ToBoolean(FirewallRuleTool.o_conShow, true))
{
FirewallRuleTool.conShow(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
}
else if(Convert.ToBoolean(FirewallRuleTool.o_profShow, true))
{
// /prof-show reuses ruleShow, which checks o_profShow first and prints only the active profiles.
FirewallRuleTool.ruleShow(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
}
else if(Convert.ToBoolean(FirewallRuleTool.o_ruleAdd, true))
{
FirewallRuleTool.ruleAdd(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
}
else if(Convert.ToBoolean(FirewallRuleTool.o_ruleDel, true))
{
FirewallRuleTool.ruleDel(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.usrRule);
}
else if(Convert.ToBoolean(FirewallRuleTool.o_ruleShow, true))
{
FirewallRuleTool.ruleShow(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
}
}

/// <summary>
/// Fills InterfaceArray with the display names of the items in the shell's network connections
/// folder, reached through the Shell.Application COM object.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void interface2array(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
double networkConnections;
Object shell;
Object folder;
Object folderItems;
EnumeratorObject enumerator;
LateBinding namespaceCall = new LateBinding("Namespace");
LateBinding itemsCall = new LateBinding("items");
LateBinding atEndCall = new LateBinding("atEnd");
LateBinding moveNextCall = new LateBinding("moveNext");
LateBinding pushCall = new LateBinding("push");
LateBinding itemCall = new LateBinding("item");
LateBinding nameProperty = new LateBinding("name");
// Shell folder number passed to Namespace; the JScript source names it NETWORK_CONNECTIONS and
// gives it as 0x31.
networkConnections=49;
shell=GlobalObject.ActiveXObject.CreateInstance(new object[] { "shell.application" });
namespaceCall.obj=Convert.ToObject(shell, engine);
// The double is cast to int before the call because Namespace is given an integer folder number.
folder=namespaceCall.Call(new object[] { (int)Microsoft.JScript.Runtime.DoubleToInt64(networkConnections) }, false, false, engine);
itemsCall.obj=Convert.ToObject(folder, engine);
folderItems=itemsCall.Call(new object[0], false, false, engine);
// A JScript Enumerator walks the COM item collection; the loop calls atEnd, then item, then
// moveNext, and stops when atEnd is true.
enumerator=Microsoft.JScript.GlobalObject.Enumerator.CreateInstance(new object[] { folderItems });
while(true)
{
  atEndCall.obj=enumerator;
  if(Convert.ToBoolean(LateBinding.CallValue(enumerator, atEndCall.GetNonMissingValue(), new object[0], false, false, engine), true))
  {
    break;
  }
  // Appends each item's name property, so names are stored in folder order and duplicates are
  // kept.
  pushCall.obj=Convert.ToObject(InterfaceArray, engine);
  itemCall.obj=enumerator;
  nameProperty.obj=Convert.ToObject(LateBinding.CallValue(enumerator, itemCall.GetNonMissingValue(), new object[0], false, false, engine), engine);
  pushCall.Call(new object[] { nameProperty.GetNonMissingValue()}, false, false, engine);
  moveNextCall.obj=enumerator;
  LateBinding.CallValue(enumerator, moveNextCall.GetNonMissingValue(), new object[0], false, false, engine);
}
}

/// <summary>
/// Binds StdOut and StdErr to the .NET console writers so ShowUsage can send help to standard
/// output and errors to standard error.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void InitConsole(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
StdOut=System.Console.Out;
StdErr=System.Console.Error;
}

/// <summary>
/// Turns the command line into option fields: argNames splits it, each key then sets a flag or
/// value, and finally any /interf list is checked against the known connections.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void ParseArgs(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
double index;
Object value;
LateBinding keyCount = new LateBinding("length");
Equality equalsZero = new Equality((int)JSToken.Equal);
LateBinding unnamedCount = new LateBinding("length");
Relational greaterThanZero = new Relational((int)JSToken.GreaterThan);
LateBinding loopLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
Equality ruleNameGiven = new Equality((int)JSToken.NotEqual);
FirewallRuleTool.argNames(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
keyCount.obj=Convert.ToObject(FirewallRuleTool.ArgsKey, engine);
// No named option at all shows the full help and ends the process, so running without arguments
// prints usage.
if(equalsZero.EvaluateEquality(keyCount.GetNonMissingValue(), 0))
{
  FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, System.DBNull.Value);
}
unnamedCount.obj=Convert.ToObject(FirewallRuleTool.ArgsUnnamed, engine);
// Any argument without a leading slash is rejected with an error message before any option is
// handled.
if(greaterThanZero.EvaluateRelational(unnamedCount.GetNonMissingValue(), 0)>0)
{
  FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Wrong arguments. Note: options start with a leading `/\'.");
}
// Walks ArgsKey and ArgsKeyVal by the same index; later copies of the same option overwrite
// earlier ones, since each branch just assigns.
index=0;
while(true)
{
  loopLength.obj=Convert.ToObject(FirewallRuleTool.ArgsKey, engine);
  if(!(lessThan.EvaluateRelational(index, loopLength.GetNonMissingValue())<0))
  {
    break;
  }
  {
    // Value after the colon, or undefined when the argument had none; switch options ignore it.
    value=LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.ArgsKeyVal, new object[] { index}, false, true, engine);
    object key = LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.ArgsKey, new object[] { index}, false, true, engine);
    if(StrictEquality.JScriptStrictEquals(key, "cs") || StrictEquality.JScriptStrictEquals(key, "con-show"))
    {
      FirewallRuleTool.o_conShow=true;
      FirewallRuleTool.usrConsub=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "ps") || StrictEquality.JScriptStrictEquals(key, "prof-show"))
    {
      FirewallRuleTool.o_profShow=true;
    }
    else if((StrictEquality.JScriptStrictEquals(key, "ra") && !Convert.ToBoolean(FirewallRuleTool.o_ruleAdd, true) && FirewallRuleTool.indexOf(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.ArgsKey, "rule-add")==-1) || StrictEquality.JScriptStrictEquals(key, "rule-add"))
    {
      FirewallRuleTool.o_ruleAdd=true;
      FirewallRuleTool.o_name=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "rd") || StrictEquality.JScriptStrictEquals(key, "rule-del"))
    {
      FirewallRuleTool.o_ruleDel=true;
      FirewallRuleTool.usrRule=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "rs") || StrictEquality.JScriptStrictEquals(key, "rule-show"))
    {
      FirewallRuleTool.o_ruleShow=true;
      FirewallRuleTool.usrRule=value;
      // A name after /rs (value not null or undefined) turns on the detailed listing; a bare /rs
      // lists rule names only.
      if(!ruleNameGiven.EvaluateEquality(value, System.DBNull.Value))
      {
        FirewallRuleTool.o_long=true;
      }
    }
    else if(StrictEquality.JScriptStrictEquals(key, "long"))
    {
      FirewallRuleTool.o_long=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "grep"))
    {
      FirewallRuleTool.o_grep=true;
      FirewallRuleTool.o_long=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "sep"))
    {
      FirewallRuleTool.o_sep=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "h"))
    {
      FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, System.DBNull.Value);
    }
    else if(StrictEquality.JScriptStrictEquals(key, "help"))
    {
      FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, System.DBNull.Value);
    }
    else if(StrictEquality.JScriptStrictEquals(key, "blk") || StrictEquality.JScriptStrictEquals(key, "act-block"))
    {
      FirewallRuleTool.o_actBlock=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "act-allow"))
    {
      FirewallRuleTool.o_actAllow=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "app"))
    {
      FirewallRuleTool.o_app=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "desc"))
    {
      FirewallRuleTool.o_desc=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "dir-in"))
    {
      FirewallRuleTool.o_dirIn=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "dir-out"))
    {
      FirewallRuleTool.o_dirOut=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "edge"))
    {
      FirewallRuleTool.o_edge=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "enab"))
    {
      FirewallRuleTool.o_enab=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "group"))
    {
      FirewallRuleTool.o_group=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "icmptype"))
    {
      FirewallRuleTool.o_icmptype=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "if") || StrictEquality.JScriptStrictEquals(key, "interf"))
    {
      FirewallRuleTool.o_interf=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "itype-remote"))
    {
      FirewallRuleTool.o_itypeRemote=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "itype-lan"))
    {
      FirewallRuleTool.o_itypeLan=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "itype-all"))
    {
      FirewallRuleTool.o_itypeAll=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "itype-wless"))
    {
      FirewallRuleTool.o_itypeWless=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "la") || StrictEquality.JScriptStrictEquals(key, "local-addr"))
    {
      FirewallRuleTool.o_localAddr=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "lp") || StrictEquality.JScriptStrictEquals(key, "local-port"))
    {
      FirewallRuleTool.o_localPort=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "prof-domain"))
    {
      FirewallRuleTool.o_profDomain=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "prof-private"))
    {
      FirewallRuleTool.o_profPrivate=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "prof-public"))
    {
      FirewallRuleTool.o_profPublic=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "tcp") || StrictEquality.JScriptStrictEquals(key, "prot-tcp"))
    {
      FirewallRuleTool.o_protTcp=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "udp") || StrictEquality.JScriptStrictEquals(key, "prot-udp"))
    {
      FirewallRuleTool.o_protUdp=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "icmp4") || StrictEquality.JScriptStrictEquals(key, "prot-icmpv4"))
    {
      FirewallRuleTool.o_protIcmpv4=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "icmp6") || StrictEquality.JScriptStrictEquals(key, "prot-icmpv6"))
    {
      FirewallRuleTool.o_protIcmpv6=true;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "ra") || StrictEquality.JScriptStrictEquals(key, "remo-addr"))
    {
      FirewallRuleTool.o_remoAddr=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "rp") || StrictEquality.JScriptStrictEquals(key, "remo-port"))
    {
      FirewallRuleTool.o_remoPort=value;
    }
    else if(StrictEquality.JScriptStrictEquals(key, "service"))
    {
      FirewallRuleTool.o_service=value;
    }
    else
    {
      // Any other key ends the process with an "Unused option" error naming the key.
      FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Unused option: "+Convert.ToString(key, true));
    }
  }
  index+=1;
}
// A non-empty /interf list is validated at once; isConn also stores the split list in
// usrInterfaceArray, which ruleShow needs later.
if(Convert.ToBoolean(FirewallRuleTool.o_interf, true))
{
  FirewallRuleTool.isConn(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.o_interf);
}
}

/// <summary>
/// Prints connection names, all of them or only those matching /cs:SUB.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void conShow(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
FunctionObject filterFunction = FunctionExpression.JScriptFunctionExpression(typeof(FirewallRuleTool).TypeHandle, "anonymous 1", "EchoIfMatchesFilter", new string[]{"item"}, new JSLocalField[]{new JSLocalField("item", typeof(object).TypeHandle, (byte)0)}, false, false, "function(item){\r\n//XXXXX consider to join next lines\r\n    if(usrConsub==null) echo(item);\r\n//    else if(RegExp(usrConsub, \"i\").test(item)) echo(\"\\\"\\\"\" + item + \"\\\"\\\"\" );\r\n    else if(RegExp(usrConsub, \"i\").test(item)) echo( item  );\r\n  }", engine);
// Map runs EchoIfMatchesFilter on each name; the array Map returns is not used, since the filter
// prints instead of returning a value.
Map(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.InterfaceArray, new Microsoft.JScript.Closure(filterFunction));
}

/// <summary>
/// Prints the active profiles for /prof-show; otherwise enumerates every firewall rule and prints
/// those that pass both the rule-name and the connection filters, as a bare name or as a detailed
/// block.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void ruleShow(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
Object policy;
bool isUsrCon;
bool isUsrRule;
Object rules;
EnumeratorObject enumerator;
Object rule, str, name, ruleInterfaces;
double index;
LateBinding currentProfileTypes = new LateBinding("CurrentProfileTypes");
LateBinding rulesProperty = new LateBinding("Rules");
LateBinding atEndCall = new LateBinding("atEnd");
LateBinding moveNextCall = new LateBinding("moveNext");
LateBinding itemCall = new LateBinding("item");
LateBinding ruleTitle = new LateBinding("name");
LateBinding interfacesCheck = new LateBinding("Interfaces");
LateBinding interfacesValue = new LateBinding("Interfaces");
LateBinding ruleName = new LateBinding("Name");
Equality ruleNameEquals = new Equality((int)JSToken.Equal);
LateBinding usrInterfaceLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
LateBinding description = new LateBinding("Description");
LateBinding profiles = new LateBinding("Profiles");
LateBinding applicationName = new LateBinding("ApplicationName");
LateBinding serviceName = new LateBinding("ServiceName");
LateBinding protocolSwitch = new LateBinding("Protocol");
LateBinding protocolDefault = new LateBinding("Protocol");
Plus protocolPlus = new Plus();
LateBinding protocolTcp = new LateBinding("Protocol");
Equality tcpEquals = new Equality((int)JSToken.Equal);
LateBinding protocolUdp = new LateBinding("Protocol");
Equality udpEquals = new Equality((int)JSToken.Equal);
LateBinding localPorts = new LateBinding("LocalPorts");
LateBinding remotePorts = new LateBinding("RemotePorts");
LateBinding localAddresses = new LateBinding("LocalAddresses");
LateBinding remoteAddresses = new LateBinding("RemoteAddresses");
LateBinding protocolIcmpv4 = new LateBinding("Protocol");
Equality icmpv4Equals = new Equality((int)JSToken.Equal);
LateBinding protocolIcmpv6 = new LateBinding("Protocol");
Equality icmpv6Equals = new Equality((int)JSToken.Equal);
LateBinding icmpTypesAndCodes = new LateBinding("IcmpTypesAndCodes");
LateBinding direction = new LateBinding("Direction");
LateBinding enabled = new LateBinding("Enabled");
LateBinding edgeTraversal = new LateBinding("EdgeTraversal");
LateBinding action = new LateBinding("Action");
LateBinding grouping = new LateBinding("Grouping");
LateBinding interfaceTypes = new LateBinding("InterfaceTypes");
LateBinding joinCall = new LateBinding("join");
policy=GlobalObject.ActiveXObject.CreateInstance(new object[] { "HNetCfg.FwPolicy2" });
// /prof-show prints the CurrentProfileTypes bitmask decoded by getProfiles and skips the rule
// listing.
if(Convert.ToBoolean(FirewallRuleTool.o_profShow, true))
{
  currentProfileTypes.obj=Convert.ToObject(policy, engine);
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Active profile(s): "+Convert.ToString(FirewallRuleTool.getProfiles(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, currentProfileTypes.GetNonMissingValue()), true));
}
else
{
  rulesProperty.obj=Convert.ToObject(policy, engine);
  rules=rulesProperty.GetNonMissingValue();
  // Enumerates the policy's Rules collection with atEnd, item and moveNext; moveNext is called at
  // the bottom of each pass so a skipped rule still advances.
  enumerator=Microsoft.JScript.GlobalObject.Enumerator.CreateInstance(new object[] { rules });
  while(true)
  {
    atEndCall.obj=enumerator;
    if(Convert.ToBoolean(LateBinding.CallValue(enumerator, atEndCall.GetNonMissingValue(), new object[0], false, false, engine), true))
    {
      break;
    }
    // Both match flags are reset for each rule so a result from the previous rule cannot carry
    // over.
    isUsrCon=false;
    isUsrRule=false;
    itemCall.obj=enumerator;
    rule=LateBinding.CallValue(enumerator, itemCall.GetNonMissingValue(), new object[0], false, false, engine);
    ruleTitle.obj=Convert.ToObject(rule, engine);
    // The output starts as the rule's name; the detail rows are appended to it.
    str=ruleTitle.GetNonMissingValue();
    name="";
    interfacesCheck.obj=Convert.ToObject(rule, engine);
    // A rule with no Interfaces value applies to all connections; otherwise its COM array is
    // converted with JSArray so indexOf and join can work on it.
    if(Equality.JScriptEquals(interfacesCheck.GetNonMissingValue(), System.DBNull.Value))
    {
      ruleInterfaces=System.DBNull.Value;
    }
    else
    {
      interfacesValue.obj=Convert.ToObject(rule, engine);
      ruleInterfaces=FirewallRuleTool.JSArray(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, interfacesValue.GetNonMissingValue());
    }
    // Loose equality, so both null and undefined in usrRule mean no rule was asked for and every
    // rule matches.
    if(Equality.JScriptEquals(FirewallRuleTool.usrRule, System.DBNull.Value))
    {
      isUsrRule=true;
    }
    else
    {
      ruleName.obj=Convert.ToObject(rule, engine);
      // Name comparison uses loose equality and is exact otherwise, so names differing in case do
      // not match.
      if(ruleNameEquals.EvaluateEquality(FirewallRuleTool.usrRule, ruleName.GetNonMissingValue()))
      {
        isUsrRule=true;
      }
    }
    // Connection filter: no /interf keeps every rule; with /interf, a rule without its own
    // interface list is dropped, and a rule with one is kept if any requested name appears in it.
    if(!Convert.ToBoolean(FirewallRuleTool.o_interf, true))
    {
      isUsrCon=true;
    }
    else if(Convert.ToBoolean(FirewallRuleTool.o_interf, true) && !Convert.ToBoolean(ruleInterfaces, true))
    {
      isUsrCon=false;
    }
    else
    {
      index=0;
      while(true)
      {
        usrInterfaceLength.obj=Convert.ToObject(FirewallRuleTool.usrInterfaceArray, engine);
        if(!(lessThan.EvaluateRelational(index, usrInterfaceLength.GetNonMissingValue())<0))
        {
          break;
        }
        // indexOf uses strict equality, so connection names must match exactly, including case.
        if(FirewallRuleTool.indexOf(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, ruleInterfaces, LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.usrInterfaceArray, new object[] { index}, false, true, engine))>-1)
        {
          isUsrCon=true;
          break;
        }
        index+=1;
      }
    }
    if(isUsrCon && isUsrRule)
    {
      // With /grep the name plus "==" becomes a prefix for every detail row. Example: rule "web"
      // gives first line "web==" and rows like "web==Description:", so a line filter on "web=="
      // keeps the whole block.
      if(Convert.ToBoolean(FirewallRuleTool.o_grep, true))
      {
        str=Plus.DoOp(Convert.ToString(str, true), "==");
        name=str;
      }
      if(Convert.ToBoolean(FirewallRuleTool.o_long, true))
      {
        // Empty unless /grep is set, so by default detail rows have no prefix.
        string prefix = Convert.ToString(name, true);
        description.obj=Convert.ToObject(rule, engine);
        string descriptionText = Convert.ToString(description.GetNonMissingValue(), true);
        profiles.obj=Convert.ToObject(rule, engine);
        string profilesText = Convert.ToString(FirewallRuleTool.getProfiles(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, profiles.GetNonMissingValue()), true);
        applicationName.obj=Convert.ToObject(rule, engine);
        string applicationText = Convert.ToString(applicationName.GetNonMissingValue(), true);
        serviceName.obj=Convert.ToObject(rule, engine);
        string serviceText = Convert.ToString(serviceName.GetNonMissingValue(), true);
        str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Description:\t\t"+descriptionText+"\n"+prefix+"Profiles:\t\t"+profilesText+"\n"+prefix+"Application Name:\t"+applicationText+"\n"+prefix+"Service Name:\t\t"+serviceText+"\n"+prefix+"Protocol:\t\t");

        protocolSwitch.obj=Convert.ToObject(rule, engine);
        object protocol = protocolSwitch.GetNonMissingValue();
        // Known protocol codes print as text; any other code is appended as the raw value via
        // Plus.
        if(StrictEquality.JScriptStrictEquals(protocol, FirewallRuleTool.NET_FW_IP_PROTOCOL_TCP))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "TCP");
        }
        else if(StrictEquality.JScriptStrictEquals(protocol, FirewallRuleTool.NET_FW_IP_PROTOCOL_UDP))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "UDP");
        }
        else if(StrictEquality.JScriptStrictEquals(protocol, FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv4))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "ICMPv4");
        }
        else if(StrictEquality.JScriptStrictEquals(protocol, FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv6))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "ICMPv6");
        }
        else
        {
          protocolDefault.obj=Convert.ToObject(rule, engine);
          str=protocolPlus.EvaluatePlus(str, protocolDefault.GetNonMissingValue());
        }

        protocolTcp.obj=Convert.ToObject(rule, engine);
        protocolUdp.obj=Convert.ToObject(rule, engine);
        // Port and address rows are added only for TCP (6) or UDP (17) rules.
        if(tcpEquals.EvaluateEquality(protocolTcp.GetNonMissingValue(), FirewallRuleTool.NET_FW_IP_PROTOCOL_TCP) || udpEquals.EvaluateEquality(protocolUdp.GetNonMissingValue(), FirewallRuleTool.NET_FW_IP_PROTOCOL_UDP))
        {
          localPorts.obj=Convert.ToObject(rule, engine);
          string localPortsText = Convert.ToString(localPorts.GetNonMissingValue(), true);
          remotePorts.obj=Convert.ToObject(rule, engine);
          string remotePortsText = Convert.ToString(remotePorts.GetNonMissingValue(), true);
          localAddresses.obj=Convert.ToObject(rule, engine);
          string localAddressesText = Convert.ToString(localAddresses.GetNonMissingValue(), true);
          remoteAddresses.obj=Convert.ToObject(rule, engine);
          string remoteAddressesText = Convert.ToString(remoteAddresses.GetNonMissingValue(), true);
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Local Ports:\t\t"+localPortsText+"\n"+prefix+"Remote Ports:\t\t"+remotePortsText+"\n"+prefix+"LocalAddresses:\t\t"+localAddressesText+"\n"+prefix+"RemoteAddresses:\t"+remoteAddressesText);
        }

        protocolIcmpv4.obj=Convert.ToObject(rule, engine);
        protocolIcmpv6.obj=Convert.ToObject(rule, engine);
        // ICMP type and code rows are added only for ICMPv4 (1) or ICMPv6 (58) rules.
        if(icmpv4Equals.EvaluateEquality(protocolIcmpv4.GetNonMissingValue(), FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv4) || icmpv6Equals.EvaluateEquality(protocolIcmpv6.GetNonMissingValue(), FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv6))
        {
          icmpTypesAndCodes.obj=Convert.ToObject(rule, engine);
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"ICMP Type and Code:\t\t"+Convert.ToString(icmpTypesAndCodes.GetNonMissingValue(), true));
        }

        direction.obj=Convert.ToObject(rule, engine);
        object ruleDirection = direction.GetNonMissingValue();
        // Direction prints In for 1 and Out for 2; any other value adds no direction row.
        if(StrictEquality.JScriptStrictEquals(ruleDirection, FirewallRuleTool.NET_FW_RULE_DIR_IN))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Direction:\t\tIn");
        }
        else if(StrictEquality.JScriptStrictEquals(ruleDirection, FirewallRuleTool.NET_FW_RULE_DIR_OUT))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Direction:\t\tOut");
        }

        enabled.obj=Convert.ToObject(rule, engine);
        string enabledText = Convert.ToString(enabled.GetNonMissingValue(), true);
        edgeTraversal.obj=Convert.ToObject(rule, engine);
        string edgeText = Convert.ToString(edgeTraversal.GetNonMissingValue(), true);
        str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Enabled:\t\t"+enabledText+"\n"+prefix+"Edge Traversal:\t\t"+edgeText);

        action.obj=Convert.ToObject(rule, engine);
        object ruleAction = action.GetNonMissingValue();
        // Action prints Allow for 1 and Block for 0; any other value adds no action row.
        if(StrictEquality.JScriptStrictEquals(ruleAction, FirewallRuleTool.NET_FW_ACTION_ALLOW))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Action:\t\t\tAllow");
        }
        else if(StrictEquality.JScriptStrictEquals(ruleAction, FirewallRuleTool.NET_FW_ACTION_BLOCK))
        {
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Action:\t\t\tBlock");
        }

        grouping.obj=Convert.ToObject(rule, engine);
        string groupingText = Convert.ToString(grouping.GetNonMissingValue(), true);
        interfaceTypes.obj=Convert.ToObject(rule, engine);
        string interfaceTypesText = Convert.ToString(interfaceTypes.GetNonMissingValue(), true);
        str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Grouping:\t\t"+groupingText+"\n"+prefix+"Interface Types:\t"+interfaceTypesText);

        // join with no argument separates the rule's connection names with commas; a rule without
        // its own list prints All.
        if(!Equality.JScriptEquals(ruleInterfaces, System.DBNull.Value))
        {
          joinCall.obj=Convert.ToObject(ruleInterfaces, engine);
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Interfaces:\t\t"+Convert.ToString(joinCall.Call(new object[0], false, false, engine), true));
        }
        else
        {
          str=Plus.DoOp(Convert.ToString(str, true), "\n"+prefix+"Interfaces:\t\tAll");
        }
      }
      FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, str);
      // /sep prints a separator line after each shown rule.
      if(Convert.ToBoolean(FirewallRuleTool.o_sep, true))
      {
        FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "=====");
      }
    }
    moveNextCall.obj=enumerator;
    LateBinding.CallValue(enumerator, moveNextCall.GetNonMissingValue(), new object[0], false, false, engine);
  }
}
}

/// <summary>
/// Builds a new rule from the option fields and adds it to the policy's rule collection; options
/// that were not given leave the rule object's own values untouched.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void ruleAdd(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
Object policy;
Object newRule;
Object rules;
Object error;
Object profileMask;
string interfaceTypes;
LateBinding rulesProperty = new LateBinding("Rules");
LateBinding ruleName = new LateBinding("Name");
LateBinding ruleDescription = new LateBinding("Description");
LateBinding protocolTcp = new LateBinding("Protocol");
LateBinding protocolUdp = new LateBinding("Protocol");
LateBinding protocolIcmpv4 = new LateBinding("Protocol");
LateBinding protocolIcmpv6 = new LateBinding("Protocol");
Equality localAddrNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding localAddresses = new LateBinding("LocalAddresses");
Equality localPortNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding localPorts = new LateBinding("LocalPorts");
LateBinding errorName = new LateBinding("name");
LateBinding errorMessage = new LateBinding("message");
Equality remoteAddrNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding remoteAddresses = new LateBinding("RemoteAddresses");
Equality remotePortNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding remotePorts = new LateBinding("RemotePorts");
Equality groupNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding grouping = new LateBinding("Grouping");
Plus domainPlus = new Plus();
Plus privatePlus = new Plus();
Plus publicPlus = new Plus();
Relational profileGreaterThan = new Relational((int)JSToken.GreaterThan);
LateBinding profiles = new LateBinding("Profiles");
LateBinding currentProfiles = new LateBinding("Profiles");
LateBinding currentProfileTypes = new LateBinding("CurrentProfileTypes");
LateBinding currentProfileTypesEcho = new LateBinding("CurrentProfileTypes");
LateBinding interfaces = new LateBinding("Interfaces");
LateBinding splitCall = new LateBinding("split");
LateBinding interfaceTypesProperty = new LateBinding("InterfaceTypes");
Equality appNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding applicationName = new LateBinding("ApplicationName");
Equality serviceNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding serviceName = new LateBinding("ServiceName");
LateBinding edgeTraversal = new LateBinding("EdgeTraversal");
Equality icmpNotEmpty = new Equality((int)JSToken.NotEqual);
LateBinding icmpTypesAndCodes = new LateBinding("IcmpTypesAndCodes");
LateBinding directionIn = new LateBinding("Direction");
LateBinding directionOut = new LateBinding("Direction");
LateBinding actionAllow = new LateBinding("Action");
LateBinding actionBlock = new LateBinding("Action");
LateBinding enabled = new LateBinding("Enabled");
LateBinding addCall = new LateBinding("Add");
policy=GlobalObject.ActiveXObject.CreateInstance(new object[] { "HNetCfg.FwPolicy2" });
newRule=GlobalObject.ActiveXObject.CreateInstance(new object[] { "HNetCfg.FWRule" });
rulesProperty.obj=Convert.ToObject(policy, engine);
rules=rulesProperty.GetNonMissingValue();
// A missing or empty rule name (for example /rule-add with no colon) ends the process with an
// error before any property is set.
if(!Convert.ToBoolean(FirewallRuleTool.o_name, true))
{
  FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "/rule-add requires /name");
}
ruleName.obj=Convert.ToObject(newRule, engine);
ruleName.SetValue(FirewallRuleTool.o_name);
ruleDescription.obj=Convert.ToObject(newRule, engine);
ruleDescription.SetValue(FirewallRuleTool.o_desc);
// Each protocol switch overwrites the one before, so with several given the last in the order TCP,
// UDP, ICMPv4, ICMPv6 wins; protocol is set before any port because the port setters are wrapped
// to catch failure.
if(Convert.ToBoolean(FirewallRuleTool.o_protTcp, true))
{
  protocolTcp.obj=Convert.ToObject(newRule, engine);
  protocolTcp.SetValue(FirewallRuleTool.NET_FW_IP_PROTOCOL_TCP);
}
if(Convert.ToBoolean(FirewallRuleTool.o_protUdp, true))
{
  protocolUdp.obj=Convert.ToObject(newRule, engine);
  protocolUdp.SetValue(FirewallRuleTool.NET_FW_IP_PROTOCOL_UDP);
}
if(Convert.ToBoolean(FirewallRuleTool.o_protIcmpv4, true))
{
  protocolIcmpv4.obj=Convert.ToObject(newRule, engine);
  protocolIcmpv4.SetValue(FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv4);
}
if(Convert.ToBoolean(FirewallRuleTool.o_protIcmpv6, true))
{
  protocolIcmpv6.obj=Convert.ToObject(newRule, engine);
  protocolIcmpv6.SetValue(FirewallRuleTool.NET_FW_IP_PROTOCOL_ICMPv6);
}
// Local address and port are set inside the try so that a failure from the COM setter becomes a
// usage error that points to the /prot-* options, instead of an unhandled exception.
try
{
  if(!localAddrNotEmpty.EvaluateEquality(FirewallRuleTool.o_localAddr, ""))
  {
    localAddresses.obj=Convert.ToObject(newRule, engine);
    localAddresses.SetValue(FirewallRuleTool.o_localAddr);
  }
  if(!localPortNotEmpty.EvaluateEquality(FirewallRuleTool.o_localPort, ""))
  {
    localPorts.obj=Convert.ToObject(newRule, engine);
    localPorts.SetValue(FirewallRuleTool.o_localPort);
  }
}
catch(Exception exception)
{
  // Converts the caught .NET exception into the JScript error value so its name and message can be
  // read for the message.
  error=Try.JScriptExceptionValue(exception, engine);
  errorName.obj=Convert.ToObject(error, engine);
  string errorNameText = Convert.ToString(errorName.GetNonMissingValue(), true);
  errorMessage.obj=Convert.ToObject(error, engine);
  FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, errorNameText+" -- "+Convert.ToString(errorMessage.GetNonMissingValue(), true)+"\nDid you add a proper /prot-* option?");
}
// Remote address, remote port and group are set only when the option is not an empty string.
if(!remoteAddrNotEmpty.EvaluateEquality(FirewallRuleTool.o_remoAddr, ""))
{
  remoteAddresses.obj=Convert.ToObject(newRule, engine);
  remoteAddresses.SetValue(FirewallRuleTool.o_remoAddr);
}
if(!remotePortNotEmpty.EvaluateEquality(FirewallRuleTool.o_remoPort, ""))
{
  remotePorts.obj=Convert.ToObject(newRule, engine);
  remotePorts.SetValue(FirewallRuleTool.o_remoPort);
}
if(!groupNotEmpty.EvaluateEquality(FirewallRuleTool.o_group, ""))
{
  grouping.obj=Convert.ToObject(newRule, engine);
  grouping.SetValue(FirewallRuleTool.o_group);
}
// Adds the chosen profile bits into one mask. Example: /prof-domain /prof-public gives 0 + 1 + 4 =
// 5, meaning Domain and Public.
profileMask=0;
if(Convert.ToBoolean(FirewallRuleTool.o_profDomain, true))
{
  profileMask=domainPlus.EvaluatePlus(profileMask, FirewallRuleTool.NET_FW_PROFILE2_DOMAIN);
}
if(Convert.ToBoolean(FirewallRuleTool.o_profPrivate, true))
{
  profileMask=privatePlus.EvaluatePlus(profileMask, FirewallRuleTool.NET_FW_PROFILE2_PRIVATE);
}
if(Convert.ToBoolean(FirewallRuleTool.o_profPublic, true))
{
  profileMask=publicPlus.EvaluatePlus(profileMask, FirewallRuleTool.NET_FW_PROFILE2_PUBLIC);
}
// With no /prof-* option the rule gets the policy's current profile mask, and the chosen profiles
// are printed.
if(profileGreaterThan.EvaluateRelational(profileMask, 0)>0)
{
  profiles.obj=Convert.ToObject(newRule, engine);
  profiles.SetValue(profileMask);
}
else
{
  currentProfiles.obj=Convert.ToObject(newRule, engine);
  currentProfileTypes.obj=Convert.ToObject(policy, engine);
  currentProfiles.SetValue(currentProfileTypes.GetNonMissingValue());
  currentProfileTypesEcho.obj=Convert.ToObject(policy, engine);
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Using profile: "+Convert.ToString(FirewallRuleTool.getProfiles(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, currentProfileTypesEcho.GetNonMissingValue()), true));
}
// The comma-separated /interf list is split and turned into a COM array by VArray, since the
// rule's Interfaces property takes a COM array rather than a JScript array.
if(Convert.ToBoolean(FirewallRuleTool.o_interf, true))
{
  interfaces.obj=Convert.ToObject(newRule, engine);
  splitCall.obj=Convert.ToObject(FirewallRuleTool.o_interf, engine);
  interfaces.SetValue(FirewallRuleTool.VArray(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, splitCall.Call(new object[] { ","}, false, false, engine)));
}
// Prints the raw /interf value on every call, including when none was given.
FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "if: "+Convert.ToString(FirewallRuleTool.o_interf, true));
// Each chosen interface type adds a leading comma, and substr(1) drops the first one. Example:
// /itype-lan /itype-wless gives ",Lan,Wireless", then "Lan,Wireless".
interfaceTypes="";
if(Convert.ToBoolean(FirewallRuleTool.o_itypeRemote, true))
{
  interfaceTypes+=",RemoteAccess";
}
if(Convert.ToBoolean(FirewallRuleTool.o_itypeLan, true))
{
  interfaceTypes+=",Lan";
}
if(Convert.ToBoolean(FirewallRuleTool.o_itypeWless, true))
{
  interfaceTypes+=",Wireless";
}
if(Convert.ToBoolean(FirewallRuleTool.o_itypeAll, true))
{
  interfaceTypes+=",All";
}
interfaceTypesProperty.obj=Convert.ToObject(newRule, engine);
interfaceTypesProperty.SetValue(StringPrototype.substr(interfaceTypes, 1d, Missing.Value));
if(!appNotEmpty.EvaluateEquality(FirewallRuleTool.o_app, ""))
{
  applicationName.obj=Convert.ToObject(newRule, engine);
  applicationName.SetValue(FirewallRuleTool.o_app);
}
if(!serviceNotEmpty.EvaluateEquality(FirewallRuleTool.o_service, ""))
{
  serviceName.obj=Convert.ToObject(newRule, engine);
  serviceName.SetValue(FirewallRuleTool.o_service);
}
if(Convert.ToBoolean(FirewallRuleTool.o_edge, true))
{
  edgeTraversal.obj=Convert.ToObject(newRule, engine);
  edgeTraversal.SetValue(true);
}
if(!icmpNotEmpty.EvaluateEquality(FirewallRuleTool.o_icmptype, ""))
{
  icmpTypesAndCodes.obj=Convert.ToObject(newRule, engine);
  icmpTypesAndCodes.SetValue(FirewallRuleTool.o_icmptype);
}
// If both directions are given, outbound is set last and wins.
if(Convert.ToBoolean(FirewallRuleTool.o_dirIn, true))
{
  directionIn.obj=Convert.ToObject(newRule, engine);
  directionIn.SetValue(FirewallRuleTool.NET_FW_RULE_DIR_IN);
}
if(Convert.ToBoolean(FirewallRuleTool.o_dirOut, true))
{
  directionOut.obj=Convert.ToObject(newRule, engine);
  directionOut.SetValue(FirewallRuleTool.NET_FW_RULE_DIR_OUT);
}
// If both actions are given, block is set last and wins.
if(Convert.ToBoolean(FirewallRuleTool.o_actAllow, true))
{
  actionAllow.obj=Convert.ToObject(newRule, engine);
  actionAllow.SetValue(FirewallRuleTool.NET_FW_ACTION_ALLOW);
}
if(Convert.ToBoolean(FirewallRuleTool.o_actBlock, true))
{
  actionBlock.obj=Convert.ToObject(newRule, engine);
  actionBlock.SetValue(FirewallRuleTool.NET_FW_ACTION_BLOCK);
}
if(Convert.ToBoolean(FirewallRuleTool.o_enab, true))
{
  enabled.obj=Convert.ToObject(newRule, engine);
  enabled.SetValue(true);
}
// The rule is added to the live policy only at the end, after all properties are set.
addCall.obj=Convert.ToObject(rules, engine);
addCall.Call(new object[] { newRule}, false, false, engine);
}

/// <summary>
/// Counts the firewall rules whose name equals sRule, then asks the Rules collection to remove by
/// that name once and reports the count; with no match nothing is removed.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void ruleDel(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object sRule){
Object policy, rules;
double countRules;
EnumeratorObject enumerator;
LateBinding rulesProperty = new LateBinding("Rules");
LateBinding atEndCall = new LateBinding("atEnd");
LateBinding moveNextCall = new LateBinding("moveNext");
LateBinding itemCall = new LateBinding("item");
LateBinding ruleName = new LateBinding("Name");
Equality nameEquals = new Equality((int)JSToken.Equal);
LateBinding removeCall = new LateBinding("Remove");
policy=GlobalObject.ActiveXObject.CreateInstance(new object[] { "HNetCfg.FwPolicy2" });
rulesProperty.obj=Convert.ToObject(policy, engine);
rules=rulesProperty.GetNonMissingValue();
countRules=0;
enumerator=Microsoft.JScript.GlobalObject.Enumerator.CreateInstance(new object[] { rules });
while(true)
{
  atEndCall.obj=enumerator;
  if(Convert.ToBoolean(LateBinding.CallValue(enumerator, atEndCall.GetNonMissingValue(), new object[0], false, false, engine), true))
  {
    break;
  }
  itemCall.obj=enumerator;
  ruleName.obj=Convert.ToObject(LateBinding.CallValue(enumerator, itemCall.GetNonMissingValue(), new object[0], false, false, engine), engine);
  // Loose equality, so an sRule of undefined (from /rd with no colon) does not match a string rule
  // name.
  if(nameEquals.EvaluateEquality(ruleName.GetNonMissingValue(), sRule))
  {
    countRules+=1;
  }
  moveNextCall.obj=enumerator;
  LateBinding.CallValue(enumerator, moveNextCall.GetNonMissingValue(), new object[0], false, false, engine);
}
// The count is shown so the user can see when several rules share the name even though only one
// Remove call is made.
if(countRules!=0)
{
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Found "+Convert.ToString(countRules)+" time(s) "+Convert.ToString(sRule, true));
  removeCall.obj=Convert.ToObject(rules, engine);
  removeCall.Call(new object[] { sRule}, false, false, engine);
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Removed one: "+Convert.ToString(sRule, true));
}
else
{
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Unable to find any rule: "+Convert.ToString(sRule, true));
}
}

/// <summary>
/// Reads the process command line and splits it into option keys, option values and unnamed
/// arguments.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void argNames(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
double index;
Object colon;
LateBinding scriptPathSlice = new LateBinding("slice");
LateBinding lastIndexOfCall = new LateBinding("lastIndexOf");
Plus afterSeparator = new Plus();
LateBinding argsLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
LateBinding indexOfCall = new LateBinding("indexOf");
LateBinding charAtCall = new LateBinding("charAt");
Equality slashEquals = new Equality((int)JSToken.Equal);
LateBinding keyPush = new LateBinding("push");
Relational keyColonCheck = new Relational((int)JSToken.LessThan);
LateBinding keySliceWhole = new LateBinding("slice");
LateBinding keySliceToColon = new LateBinding("slice");
LateBinding valuePush = new LateBinding("push");
Relational valueColonCheck = new Relational((int)JSToken.LessThan);
LateBinding valueSlice = new LateBinding("slice");
Plus afterColon = new Plus();
LateBinding unnamedPush = new LateBinding("push");
// Element 0 of the command line is the program path; Args keeps every element after it.
FirewallRuleTool.ScriptPath=LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetGlobalScope(), Environment.GetCommandLineArgs(), new object[] { 0}, false, true, engine);
FirewallRuleTool.Args=ArrayPrototype.slice(Convert.ToObject2(Environment.GetCommandLineArgs(), engine), engine, 1d, Missing.Value);
scriptPathSlice.obj=Convert.ToObject(FirewallRuleTool.ScriptPath, engine);
lastIndexOfCall.obj=Convert.ToObject(FirewallRuleTool.ScriptPath, engine);
// Takes the part after the last backslash. Example: "C:\dir\tool.exe" gives lastIndexOf 6, plus 1
// is 7, so ScriptName is "tool.exe"; a path with no backslash gives -1 + 1 = 0 and keeps the whole
// path.
FirewallRuleTool.ScriptName=scriptPathSlice.Call(new object[] { afterSeparator.EvaluatePlus(lastIndexOfCall.Call(new object[]{ "\\"}, false, false, engine), 1)}, false, false, engine);
index=0;
while(true)
{
  argsLength.obj=Convert.ToObject(FirewallRuleTool.Args, engine);
  if(!(lessThan.EvaluateRelational(index, argsLength.GetNonMissingValue())<0))
  {
    break;
  }
  indexOfCall.obj=Convert.ToObject(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine), engine);
  // Position of the first colon, found before the slash test; it is -1 when there is none.
  colon=indexOfCall.Call(new object[]{ ":"}, false, false, engine);
  charAtCall.obj=Convert.ToObject(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine), engine);
  // Only arguments whose first character is a slash are options; everything else goes to
  // ArgsUnnamed, which ParseArgs rejects.
  if(slashEquals.EvaluateEquality(charAtCall.Call(new object[]{ 0}, false, false, engine), "/"))
  {
    keyPush.obj=Convert.ToObject(FirewallRuleTool.ArgsKey, engine);
    object key;
    // The key is the text between the slash and the first colon. Example: "/lp:2300" gives key
    // "lp" and value "2300", while "/opt:a:b" gives key "opt" and value "a:b", because only the
    // first colon splits.
    if(keyColonCheck.EvaluateRelational(colon, 0)<0)
    {
      keySliceWhole.obj=Convert.ToObject(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine), engine);
      key=keySliceWhole.Call(new object[]{ 1}, false, false, engine);
    }
    else
    {
      keySliceToColon.obj=Convert.ToObject(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine), engine);
      key=keySliceToColon.Call(new object[]{ 1, colon}, false, false, engine);
    }
    keyPush.Call(new object[]{ key}, false, false, engine);
    valuePush.obj=Convert.ToObject(FirewallRuleTool.ArgsKeyVal, engine);
    object keyValue;
    // An option without a colon gets undefined as its value, which keeps ArgsKeyVal the same
    // length as ArgsKey.
    if(valueColonCheck.EvaluateRelational(colon, 0)<0)
    {
      keyValue=null;
    }
    else
    {
      valueSlice.obj=Convert.ToObject(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine), engine);
      keyValue=valueSlice.Call(new object[]{ afterColon.EvaluatePlus(colon, 1)}, false, false, engine);
    }
    valuePush.Call(new object[]{ keyValue}, false, false, engine);
  }
  else
  {
    unnamedPush.obj=Convert.ToObject(FirewallRuleTool.ArgsUnnamed, engine);
    unnamedPush.Call(new object[]{ LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), FirewallRuleTool.Args, new object[] { index}, false, true, engine)}, false, false, engine);
  }
  index+=1;
}
}

/// <summary>
/// Prints usage and ends the process; with no error (null or undefined) the full help goes to
/// standard output, otherwise the error line and the short help go to standard error.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void ShowUsage(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object error){
Object output;
LateBinding writeLineCall = new LateBinding("WriteLine");
LateBinding writeCall = new LateBinding("Write");
Plus headPlusName = new Plus();
Plus plusHelp = new Plus();
Plus plusMore = new Plus();
// Loose comparison with JScript null, so an undefined error is treated like no error.
output=!Equality.JScriptEquals(error, System.DBNull.Value) ? FirewallRuleTool.StdErr : FirewallRuleTool.StdOut;
if(!Equality.JScriptEquals(error, System.DBNull.Value))
{
  writeLineCall.obj=Convert.ToObject(output, engine);
  writeLineCall.Call(new object[] { Convert.ToString(error, true)+"\n"}, false, false, engine);
  // Clearing MORE leaves only HEAD, ScriptName and HELP in the error output.
  FirewallRuleTool.MORE="";
}
writeCall.obj=Convert.ToObject(output, engine);
writeCall.Call(new object[] { plusMore.EvaluatePlus(plusHelp.EvaluatePlus(headPlusName.EvaluatePlus(FirewallRuleTool.HEAD, FirewallRuleTool.ScriptName), FirewallRuleTool.HELP), FirewallRuleTool.MORE)}, false, false, engine);
// The engine version line is printed through echo, so it goes to standard output even when the
// help went to standard error.
FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "JScript major version: "+GlobalObject.ScriptEngineMajorVersion().ToString());
// Ends the process with exit code 0 in both cases, so callers after ShowUsage never continue.
FirewallRuleTool.quit(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine);
}

/// <summary>
/// Splits the comma-separated connection list into usrInterfaceArray and checks each name against
/// InterfaceArray, ending the process on the first unknown one.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void isConn(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object sCons){
LateBinding splitCall = new LateBinding("split");
FunctionObject checkFunction = FunctionExpression.JScriptFunctionExpression(typeof(FirewallRuleTool).TypeHandle, "anonymous 0", "CheckInterfaceExists", new string[]{"item"}, new JSLocalField[]{new JSLocalField("item", typeof(object).TypeHandle, (byte)0)}, false, false, "function(item) {\r\n    if(indexOf(InterfaceArray, item)==-1)\r\n      ShowUsage(\"Connection/Interface \" + item + \" does not exist\");\r\n  }", engine);
splitCall.obj=Convert.ToObject(sCons, engine);
// Split on a bare comma, so spaces after commas stay part of the names and then fail the exact
// match.
FirewallRuleTool.usrInterfaceArray=splitCall.Call(new object[] { ","}, false, false, engine);
forEach(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.usrInterfaceArray, new Microsoft.JScript.Closure(checkFunction));
}

[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void echo(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object str){
ScriptStream.WriteLine(Convert.ToString(str, true));
}

[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void quit(object  @this, Microsoft.JScript.Vsa.VsaEngine engine){
Environment.Exit(0);
}

/// <summary>
/// Callback for isConn: stops with an error naming the connection when the item is not found, by
/// strict equality, in InterfaceArray.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.IsNested | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void CheckInterfaceExists(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object item){
if(FirewallRuleTool.indexOf(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, FirewallRuleTool.InterfaceArray, item)==-1)
  {
    FirewallRuleTool.ShowUsage(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, "Connection/Interface "+Convert.ToString(item, true)+" does not exist");
  }
}

/// <summary>
/// Returns the index of the first element strictly equal to item, or -1; the length is read again
/// on each pass, and no type conversion is done, so the string "1" does not match the number 1.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static double indexOf(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object arr, Object item){
double index;
LateBinding arrLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
index=0;
while(true)
{
  arrLength.obj=Convert.ToObject(arr, engine);
  if(!(lessThan.EvaluateRelational(index, arrLength.GetNonMissingValue())<0))
  {
    break;
  }
  if(StrictEquality.JScriptStrictEquals(LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), arr, new object[] { index}, false, true, engine), item))
  {
    return index;
  }
  index+=1;
}
return -1;
}

/// <summary>
/// Calls fun once per element with the array as this and the arguments element, index and array, as
/// Array.prototype.forEach does.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void forEach(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object arr, Object fun){
double index;
LateBinding arrLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
LateBinding callCall = new LateBinding("call");
index=0;
while(true)
{
  arrLength.obj=Convert.ToObject(arr, engine);
  if(!(lessThan.EvaluateRelational(index, arrLength.GetNonMissingValue())<0))
  {
    break;
  }
  callCall.obj=Convert.ToObject(fun, engine);
  callCall.Call(new object[] { arr, LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), arr, new object[] { index}, false, true, engine), index, arr}, false, false, engine);
  index+=1;
}
}

/// <summary>
/// Callback for conShow: prints the connection name when no filter is set, or when the /cs text,
/// used as a case-insensitive regular expression, matches somewhere in the name.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.IsNested | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void EchoIfMatchesFilter(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object item){
LateBinding testCall = new LateBinding("test");
if(Equality.JScriptEquals(FirewallRuleTool.usrConsub, System.DBNull.Value))
{
  FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, item);
}
else
{
  // A new RegExp is built for each name; the filter text is a pattern, not a literal, so
  // characters such as "." or "(" keep their regular expression meaning.
  Microsoft.JScript.RegExpObject filter = GlobalObject.RegExp.Invoke(new object[] { FirewallRuleTool.usrConsub, "i"});
  testCall.obj=filter;
  if(Convert.ToBoolean(LateBinding.CallValue(filter, testCall.GetNonMissingValue(), new object[] { item}, false, false, engine), true))
  {
    FirewallRuleTool.echo(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), engine, item);
  }
}
}

/// <summary>
/// Calls fun on each element (this is the array, arguments element, index, array) and returns a new
/// JScript array of the results, in order.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static ArrayObject Map(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object arr, Object fun){
ArrayObject newArray;
double index;
LateBinding arrLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
LateBinding pushCall = new LateBinding("push");
LateBinding callCall = new LateBinding("call");
newArray=GlobalObject.Array.Invoke(new object[0]);
index=0;
while(true)
{
  arrLength.obj=Convert.ToObject(arr, engine);
  if(!(lessThan.EvaluateRelational(index, arrLength.GetNonMissingValue())<0))
  {
    break;
  }
  pushCall.obj=newArray;
  callCall.obj=Convert.ToObject(fun, engine);
  pushCall.Call(new object[] { callCall.Call(new object[] { arr, LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), arr, new object[] { index}, false, true, engine), index, arr}, false, false, engine)}, false, false, engine);
  index+=1;
}
return newArray;
}

/// <summary>
/// Turns a profile bitmask into readable text by testing the domain, private and public bits in
/// that order.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static Object getProfiles(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object CurrentProfiles){
Object strProfiles, result;
BitwiseBinary domainAnd = new BitwiseBinary((int)JSToken.BitwiseAnd);
BitwiseBinary privateAnd = new BitwiseBinary((int)JSToken.BitwiseAnd);
BitwiseBinary publicAnd = new BitwiseBinary((int)JSToken.BitwiseAnd);
LateBinding substringCall = new LateBinding("substring");
strProfiles="";
if(Convert.ToBoolean(domainAnd.EvaluateBitwiseBinary(CurrentProfiles, FirewallRuleTool.NET_FW_PROFILE2_DOMAIN), true))
{
  strProfiles=Plus.DoOp(Convert.ToString(strProfiles, true), ", Domain Profile");
}
if(Convert.ToBoolean(privateAnd.EvaluateBitwiseBinary(CurrentProfiles, FirewallRuleTool.NET_FW_PROFILE2_PRIVATE), true))
{
  strProfiles=Plus.DoOp(Convert.ToString(strProfiles, true), ", Private Profile");
}
if(Convert.ToBoolean(publicAnd.EvaluateBitwiseBinary(CurrentProfiles, FirewallRuleTool.NET_FW_PROFILE2_PUBLIC), true))
{
  strProfiles=Plus.DoOp(Convert.ToString(strProfiles, true), ", Public Profile");
}
substringCall.obj=Convert.ToObject(strProfiles, engine);
// Every part starts with ", ", so dropping the first two characters removes the leading separator.
// Example: mask 5 gives ", Domain Profile, Public Profile", returned as "Domain Profile, Public
// Profile".
result=substringCall.Call(new object[] { 2}, false, false, engine);
return result;
}

/// <summary>
/// Wraps a COM safe array, such as a rule's Interfaces value, in VBArray and returns it as a
/// JScript array so indexOf, length and join work on it.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static Object JSArray(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object vsArray){
Object result;
LateBinding toArrayCall = new LateBinding("toArray");
toArrayCall.obj=Convert.ToObject(GlobalObject.VBArray.CreateInstance(new object[] { vsArray}), engine);
result=toArrayCall.Call(new object[0], false, false, engine);
return result;
}

/// <summary>
/// Turns a JScript array into a COM array by adding each element to a Scripting.Dictionary under
/// keys 0, 1, 2 and so on and returning Items(). Example: ["LAN","WiFi"] becomes keys 0 and 1, and
/// Items() returns both values in that order.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static Object VArray(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object jsArray){
Object dictionary;
double index;
Object result;
LateBinding arrLength = new LateBinding("length");
Relational lessThan = new Relational((int)JSToken.LessThan);
LateBinding addCall = new LateBinding("add");
LateBinding itemsCall = new LateBinding("Items");
dictionary=GlobalObject.ActiveXObject.CreateInstance(new object[] { "Scripting.Dictionary"});
index=0;
while(true)
{
  arrLength.obj=Convert.ToObject(jsArray, engine);
  if(!(lessThan.EvaluateRelational(index, arrLength.GetNonMissingValue())<0))
  {
    break;
  }
  addCall.obj=Convert.ToObject(dictionary, engine);
  addCall.Call(new object[] { index, LateBinding.CallValue(((IActivationObject)engine.ScriptObjectStackTop()).GetDefaultThisObject(), jsArray, new object[] { index}, false, true, engine)}, false, false, engine);
  index+=1;
}
itemsCall.obj=Convert.ToObject(dictionary, engine);
result=itemsCall.Call(new object[0], false, false, engine);
return result;
}

/// <summary>
/// Ends the process with n converted to a 32-bit integer as the exit code.
/// </summary>
[Microsoft.JScript.JSFunctionAttribute(Microsoft.JScript.JSFunctionAttributeEnum.HasThisObject | Microsoft.JScript.JSFunctionAttributeEnum.HasEngine)]
public static void exit(object  @this, Microsoft.JScript.Vsa.VsaEngine engine, Object n){
Environment.Exit((int)Convert.Coerce2(n, System.TypeCode.Int32, false));
}

}
