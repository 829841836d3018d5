// Stand-in for the Windows Firewall's COM class "HNetCfg.FWRule": a rule's properties with
// Windows' defaults for a new rule. As in Windows, ports can be set on TCP and UDP rules only.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace NetFwTypeLib {

[ProgId("HNetCfg.FWRule")]
public sealed class FWRule {
  private const int Tcp = 6, Udp = 17;

  // Kept as they are in the policy file, without the checks of their setters.
  [JsonInclude, JsonPropertyName("LocalPorts")] private string localPorts = "*";
  [JsonInclude, JsonPropertyName("RemotePorts")] private string remotePorts = "*";
  [JsonInclude, JsonPropertyName("Interfaces")] private string[] interfaces;

  public string Name { get; set; }

  public string Description { get; set; }

  public string ApplicationName { get; set; }

  public string ServiceName { get; set; }

  public int Protocol { get; set; } = 256;

  [JsonIgnore]
  public string LocalPorts { get => localPorts; set => localPorts = Ports(value); }

  [JsonIgnore]
  public string RemotePorts { get => remotePorts; set => remotePorts = Ports(value); }

  public string LocalAddresses { get; set; } = "*";

  public string RemoteAddresses { get; set; } = "*";

  public string IcmpTypesAndCodes { get; set; }

  public int Direction { get; set; } = 1;

  // The connection names, as an array of variants; null when the rule is for all of them.
  [JsonIgnore]
  public object Interfaces {
    get => interfaces?.Cast<object>().ToArray();
    set => interfaces = ((object[])value)?.Cast<string>().ToArray();
  }

  public string InterfaceTypes { get; set; } = "All";

  public bool Enabled { get; set; }

  public string Grouping { get; set; }

  public int Profiles { get; set; } = 0x7FFFFFFF;

  public bool EdgeTraversal { get; set; }

  public int Action { get; set; } = 1;

  private string Ports(string ports) {
    if (Protocol != Tcp && Protocol != Udp) throw new ArgumentException("The parameter is incorrect.");
    return ports;
  }
}

}
