/*
 * These tests check winfire's connection listing and its /if check against the machine's real
 * network interfaces, which the Shell stub reports as Network Connections. The expected names
 * therefore come from NetworkInterface rather than from fixed data.
 */
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using Xunit;

namespace FirewallRuleTool.Tests;

public class ConnectionTests {
  private readonly Winfire winfire = new Winfire();
  private readonly string[] machineInterfaces = NetworkInterface.GetAllNetworkInterfaces().Select(adapter => adapter.Name).ToArray();

  [Fact]
  public void ConShow_PrintsEveryNetworkInterface() {
    var (output, error) = winfire.Run("/cs");

    Assert.Equal(machineInterfaces, output);
    Assert.Empty(error);
  }

  [Fact]
  public void ConShow_FiltersByARegularExpressionIgnoringCase() {
    var (output, _) = winfire.Run("/cs:^L");

    // This assumes the machine has an interface named lo. The pattern ^L, matched ignoring case,
    // must find it.
    Assert.Contains("lo", output);
    Assert.Equal(machineInterfaces.Where(name => Regex.IsMatch(name, "^l", RegexOptions.IgnoreCase)), output);
  }

  [Fact]
  public void Interface_MustBeAConnectionOfTheMachine() {
    // An unknown interface gets only its error line and not the rule-add help. A known one gives
    // an empty error stream.
    var (_, unknown) = winfire.Run("/rs", "/if:nosuch");
    var (_, known) = winfire.Run("/rs", "/if:lo");

    Assert.StartsWith("Connection/Interface nosuch does not exist\n", unknown);
    Assert.DoesNotContain("`/rule-add' parameters:", unknown);
    Assert.Empty(known);
  }
}
