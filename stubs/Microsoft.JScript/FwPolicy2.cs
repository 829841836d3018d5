// Stand-in for the Windows Firewall's COM server "HNetCfg.FwPolicy2". The policy is kept in a JSON
// file instead of Windows: the path in FIREWALL_POLICY_FILE, else firewall-policy.json in the
// user's local application data folder. Form:
//   {"CurrentProfileTypes": 2, "Rules": [ {"Name": "...", "Protocol": 6, ...} ]}
// with the rules' properties under their COM names. A missing file is a policy with no rules
// and the private profile (2) active. The file is read when the object is created and written
// back when a rule is added or removed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace NetFwTypeLib {

[ProgId("HNetCfg.FwPolicy2")]
public sealed class FwPolicy2 {
  private readonly string path = Environment.GetEnvironmentVariable("FIREWALL_POLICY_FILE")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "firewall-policy.json");
  private readonly PolicyFile policy;

  public FwPolicy2() {
    policy = File.Exists(path) ? JsonSerializer.Deserialize<PolicyFile>(File.ReadAllText(path)) : new PolicyFile();
    Rules = new Rules(policy.Rules, Save);
  }

  public int CurrentProfileTypes => policy.CurrentProfileTypes;

  public Rules Rules { get; }

  private void Save() {
    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
    File.WriteAllText(path, JsonSerializer.Serialize(policy, new JsonSerializerOptions { WriteIndented = true }));
  }

  private sealed class PolicyFile {
    public int CurrentProfileTypes { get; set; } = 2;

    public List<FWRule> Rules { get; set; } = new List<FWRule>();
  }
}

public sealed class Rules : IEnumerable {
  private readonly List<FWRule> rules;
  private readonly Action save;

  internal Rules(List<FWRule> rules, Action save) {
    this.rules = rules;
    this.save = save;
  }

  public void Add(FWRule rule) {
    rules.Add(rule);
    save();
  }

  // Removes one rule of that name.
  public void Remove(string name) {
    int index = rules.FindIndex(rule => rule.Name == name);
    if (index >= 0) rules.RemoveAt(index);
    save();
  }

  public IEnumerator GetEnumerator() {
    return rules.GetEnumerator();
  }
}

}
