/*
 * Runs PubConsole.exe under mono from a fresh temp folder with its own .config, whose connection
 * string points at loopback port 1. It expects exit code 1 and the initialization-failure text,
 * without the completion text.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Enterprise.Tests.PubConsole
{
    public class PubConsoleTests
    {
        [Fact]
        public void ReportsTheFailedConnectionWhereNoServerListens()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var exe = Path.Combine(dir, "PubConsole.exe");
            // Copying the exe lets a config file named after it take effect without touching the
            // one beside the test assembly.
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PubConsole.exe"), exe);
            File.WriteAllText(exe + ".config", "<configuration><connectionStrings><add name=\"PubConsole\" connectionString=\"Data Source=127.0.0.1,1;Initial Catalog=pubdb;User ID=sa;Password=x;Connect Timeout=2\" /></connectionStrings></configuration>");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 1, output);
                Assert.Contains("初始化失败", output);
                Assert.DoesNotContain("初始化完成", output);
            }
        }
    }
}
