/*
 * These tests drive winfire through adding, showing and deleting rules and read the results from
 * its standard output lines. xUnit makes a new PolicyTests for each test, so each test gets its
 * own Winfire with a fresh policy file, which Dispose deletes. Rules added in one test therefore
 * never appear in another. Superset checks only the listed lines, in any order, and ignores the
 * rest of the output.
 */
using Xunit;

namespace FirewallRuleTool.Tests;

public class PolicyTests : IDisposable {
  private readonly Winfire winfire = new Winfire();

  public void Dispose() {
    winfire.Dispose();
  }

  [Theory]
  [InlineData(null, "Active profile(s): Private Profile")]
  [InlineData("{\"CurrentProfileTypes\": 5}", "Active profile(s): Domain Profile, Public Profile")]
  public void ProfShow_PrintsTheActiveProfiles(string policy, string expected) {
    // With no file, the policy stub starts with profile 2, the private one. The value 5 sets the
    // domain (1) and public (4) bits.
    if (policy != null) File.WriteAllText(winfire.PolicyFile, policy);

    Assert.Equal(new[] { expected }, winfire.Run("/ps").Out);
  }

  [Fact]
  public void RuleAdd_StoresRulesThatRuleShowDetails() {
    var (added, _) = winfire.Run("/ra:web", "/tcp", "/lp:8080", "/enab", "/if:lo", "/desc:Web server", "/app:/usr/sbin/nginx");
    // An address given with /ra ends up as RemoteAddresses whether it comes before the name, as
    // for dns here, or after it, as for db below.
    winfire.Run("/ra:192.0.2.53", "/rule-add:dns", "/udp", "/rp:53", "/dir-out", "/blk", "/prof-domain", "/prof-public", "/itype-remote", "/itype-lan");
    winfire.Run("/ra:ping", "/icmp4", "/icmptype:8:*");
    winfire.Run("/ra:db", "/tcp", "/ra:192.0.2.5", "/if");

    // Only the first run's output is checked: adding prints the profile in use and echoes the
    // interface it checked.
    Assert.Equal(new[] { "Using profile: Private Profile", "if: lo" }, added);
    Assert.Superset(new HashSet<string> { "web", "Description:\t\tWeb server", "Profiles:\t\tPrivate Profile",
      "Application Name:\t/usr/sbin/nginx", "Protocol:\t\tTCP", "Local Ports:\t\t8080", "Direction:\t\tIn",
      "Enabled:\t\ttrue", "Action:\t\t\tAllow", "Interfaces:\t\tlo" }, winfire.Run("/rs:web").Out.ToHashSet());
    Assert.Superset(new HashSet<string> { "dns", "Protocol:\t\tUDP", "Remote Ports:\t\t53", "Direction:\t\tOut",
      "Action:\t\t\tBlock", "Profiles:\t\tDomain Profile, Public Profile", "Interfaces:\t\tAll",
      "RemoteAddresses:\t192.0.2.53", "Interface Types:\tRemoteAccess,Lan" }, winfire.Run("/rs:dns").Out.ToHashSet());
    Assert.Superset(new HashSet<string> { "ping", "Protocol:\t\tICMPv4", "ICMP Type and Code:\t\t8:*" }, winfire.Run("/rs:ping").Out.ToHashSet());
    Assert.Contains("RemoteAddresses:\t192.0.2.5", winfire.Run("/rs:db").Out);
  }

  [Fact]
  public void RuleShow_ListsRulesPrefixedSeparatedAndByInterface() {
    winfire.Run("/ra:web", "/tcp", "/if:lo");
    winfire.Run("/ra:dns", "/udp");

    string[] listed = winfire.Run("/rs", "/grep", "/sep").Out;
    string[] onLo = winfire.Run("/rs", "/if:lo").Out;

    // With /sep each rule's block ends in =====, so two rules give two separators. With /grep each
    // detail line starts with the rule name and ==. Rules are listed in the order they were added,
    // web first.
    Assert.Equal(2, listed.Count(line => line == "====="));
    Assert.All(listed.TakeWhile(line => line != "====="), line => Assert.StartsWith("web==", line));
    Assert.All(listed.SkipWhile(line => line != "=====").Skip(1).SkipLast(1), line => Assert.StartsWith("dns==", line));
    // A bare /if lists every rule by name alone. /if:lo keeps web, whose Interfaces holds lo, and
    // drops dns, which was added without /if.
    Assert.Equal(new[] { "web", "dns" }, winfire.Run("/rs", "/if").Out);
    Assert.Equal(new[] { "web" }, onLo);
  }

  [Fact]
  public void RuleDel_RemovesTheRule() {
    winfire.Run("/ra:web", "/tcp");

    // A second delete of the same name finds nothing, and rule-show then prints no lines for it.
    Assert.Equal(new[] { "Found 1 time(s) web", "Removed one: web" }, winfire.Run("/rd:web").Out);
    Assert.Equal(new[] { "Unable to find any rule: web" }, winfire.Run("/rd:web").Out);
    Assert.Empty(winfire.Run("/rs:web").Out);
  }

  [Theory]
  [InlineData("/rule-add requires /name", "/ra:")]
  [InlineData("/rule-add requires /name", "/ra", "/tcp")]
  [InlineData("\nDid you add a proper /prot-* option?\n", "/ra:bad", "/lp:80")]
  public void RuleAdd_RefusesARuleItCannotMake(string message, params string[] args) {
    var (_, error) = winfire.Run(args);

    Assert.Contains(message, error);
    // In every refused case the policy must hold no rule afterwards.
    Assert.Empty(winfire.Run("/rs").Out);
  }
}
