/*
 * These tests check help and argument errors. With no arguments, /h or /help, the full help goes
 * to standard output. With wrong arguments, the error line and the short help without the rule-add
 * parameters go to standard error. Every run ends with the JScript version line on standard
 * output, and even the error runs must exit with code 0.
 */
using Xunit;

namespace FirewallRuleTool.Tests;

public class UsageTests {
  private readonly Winfire winfire = new Winfire();

  [Theory]
  [InlineData]
  [InlineData("/h")]
  [InlineData("/help")]
  public void Help_PrintsTheOptionsAndTheRuleAddParameters(params string[] args) {
    var (output, error) = winfire.Run(args);

    string help = string.Join("\n", output);
    Assert.StartsWith("Manage Windows Firewall rules per interface", help);
    // Each option must start a line of the help, hence the leading newline.
    foreach (string option in new[] { "/cs", "/ps", "/ra", "/rd", "/rs", "/long", "/grep", "/sep" })
      Assert.Contains("\n" + option, help);
    Assert.Contains("`/rule-add' parameters:", help);
    Assert.Equal("JScript major version: 8", output[^1]);
    Assert.Empty(error);
  }

  [Theory]
  [InlineData("Wrong arguments. Note: options start with a leading `/'.", "/rs", "extra")]
  [InlineData("Unused option: bogus", "/bogus")]
  public void WrongArguments_PrintTheErrorAndTheShortHelp(string message, params string[] args) {
    var (output, error) = winfire.Run(args);

    // The message must be the first line of the error output, before the short help.
    Assert.StartsWith(message + "\n", error);
    Assert.Contains("Manage Windows Firewall rules per interface", error);
    Assert.Contains("/cs | /con-show", error);
    Assert.DoesNotContain("`/rule-add' parameters:", error);
    Assert.Equal(new[] { "JScript major version: 8" }, output);
  }
}
