/*
 * Each call runs the built winfire as a separate dotnet process. Every Winfire gets its own
 * temporary policy file, passed through FIREWALL_POLICY_FILE, where the policy stub reads and
 * writes the rules.
 */
using System.Diagnostics;
using Xunit;

namespace FirewallRuleTool.Tests;

// Runs the built winfire in a process of its own, as a user does, with its own policy file.
public sealed class Winfire : IDisposable {
  public readonly string PolicyFile = Path.Combine(Path.GetTempPath(), "winfire-" + Guid.NewGuid() + ".json");

  public (string[] Out, string Err) Run(params string[] args) {
    ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
    start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FirewallRuleTool.dll"));
    foreach (string arg in args) start.ArgumentList.Add(arg);
    start.Environment["FIREWALL_POLICY_FILE"] = PolicyFile;
    using Process process = Process.Start(start);
    // Standard error is read asynchronously while standard output is read to the end, so neither
    // pipe can fill and block the child process.
    Task<string> error = process.StandardError.ReadToEndAsync();
    string output = process.StandardOutput.ReadToEnd();
    process.WaitForExit();
    // Any nonzero exit code fails the test, with the error text as the message.
    Assert.True(process.ExitCode == 0, error.Result);
    // Empty lines are dropped from the output, but the error text stays whole.
    return (output.Split('\n', StringSplitOptions.RemoveEmptyEntries), error.Result);
  }

  public void Dispose() {
    File.Delete(PolicyFile);
  }
}
