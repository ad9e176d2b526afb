/*
 * Runs the small programs built beside the test assembly as Mono child processes and checks their
 * exit codes, their standard output or the registry value they write. Mono builds a start info
 * with redirected output, Run reads all of that output before waiting for exit, and End kills a
 * process that is still running. Each test instance gets its own temporary folder, made in the
 * constructor and deleted in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace Velvilia.Tests
{
    // The small programs 003-005 run as processes under Mono, started from the exes copied beside this assembly.
    public class ProgramsTests : IDisposable
    {
        /// <summary>
        /// The test assembly's folder, where the programs' exes are looked up.
        /// </summary>
        static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        readonly string _TempDir = Path.Combine(Path.GetTempPath(), "velvilia-" + Guid.NewGuid().ToString("N"));

        public ProgramsTests()
        {
            Directory.CreateDirectory(_TempDir);
        }

        public void Dispose()
        {
            Directory.Delete(_TempDir, true);
        }

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the stubs folder is
        /// found two levels up in the source tree, which must still exist when the tests run.
        /// </summary>
        static string StubsDir([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "stubs"));
        }

        static ProcessStartInfo Mono(string exe, string args = "")
        {
            // The exe path is quoted so that a folder with spaces stays one argument; args is
            // appended as given.
            return new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
        }

        static Tuple<int, string> Run(ProcessStartInfo psi)
        {
            using (var p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a child that fills the pipe
                // cannot block while the test is waiting on it.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return Tuple.Create(p.ExitCode, output);
            }
        }

        static void End(Process p)
        {
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit();
        }

        [Fact]
        public void DriverInstall_WithoutFolder_ReturnsMinusOne()
        {
            // Unix keeps the low byte of the exit code.
            Assert.Equal(-1 & 0xFF, Run(Mono("DriverInstall.exe")).Item1);
        }

        [Fact]
        public void DriverInstall_RunsPnputilOnBothInfs()
        {
            string driver = Path.Combine(_TempDir, "Driver");
            // The folder is picked from the running OS's major version: Win7 below 10, Win10
            // otherwise.
            string epix = Path.Combine(driver, Environment.OSVersion.Version.Major < 10 ? "Win7" : "Win10", "epixxcw6.inf");
            Directory.CreateDirectory(Path.GetDirectoryName(epix));
            // Each INF holds only a Version section with a Class line; the output checks below
            // expect that class to be reported back.
            File.WriteAllText(Path.Combine(driver, "mchpusb.inf"), "[Version]\r\nClass=USB\r\n");
            File.WriteAllText(epix, "[Version]\r\nClass=Image\r\n");
            var psi = Mono("DriverInstall.exe", "\"" + _TempDir + "\"");
            // The stubs folder goes first on PATH, so a program it holds is found before any other
            // program of the same name.
            psi.EnvironmentVariables["PATH"] = StubsDir() + Path.PathSeparator + psi.EnvironmentVariables["PATH"];

            var result = Run(psi);

            Assert.Equal(0, result.Item1);
            Assert.Contains("Would add driver package: " + Path.Combine(driver, "mchpusb.inf") + " (Class: USB", result.Item2);
            Assert.Contains("Would add driver package: " + epix + " (Class: Image", result.Item2);
        }

        [Fact]
        public void LorreLin_ReportsSuccess()
        {
            Assert.Contains("Success!", Run(Mono("LorreLin.exe")).Item2);
        }

        [Fact]
        public void ConfigureEpix_WritesValueIntoExistingKey()
        {
            // The key path, value name and value are read from the program's own resources, so the
            // test looks for exactly the strings the program uses.
            var resources = new ResourceManager("ConfigureEpix.Properties.Resources", Assembly.LoadFrom(Path.Combine(BinDir, "ConfigureEpix.exe")));
            // Mono keeps HKLM in MONO_REGISTRY_PATH/LocalMachine, a folder per key with lower-cased names and a values.xml.
            string key = Path.Combine(new[] { _TempDir, "LocalMachine" }.Concat(resources.GetString("KeyPath").ToLowerInvariant().Split('\\')).ToArray());
            string valuesFile = Path.Combine(key, "values.xml");
            // The key folder is made beforehand, since the program writes into an existing key.
            Directory.CreateDirectory(key);

            string written = null;
            // With -displayfd 1, Xvfb writes the display number it chose to its standard output,
            // which is read below.
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                var psi = Mono("ConfigureEpix.exe");
                psi.EnvironmentVariables["DISPLAY"] = ":" + xvfb.StandardOutput.ReadLine();
                // Mono's registry for the child process is kept in this test's temporary folder.
                psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = _TempDir;
                using (var program = Process.Start(psi))
                {
                    // Mono saves the value a few seconds after SetValue; the program then waits at its restart question.
                    for (int i = 0; i < 300 && written == null; i++)
                    {
                        // 300 polls of 100 ms give the program up to 30 s to write the value.
                        Thread.Sleep(100);
                        try
                        {
                            // The file may still be missing or only half written, so IO and XML
                            // errors are swallowed and the read is tried again on the next poll.
                            written = XDocument.Load(valuesFile).Root.Elements("value")
                                .Where(v => (string)v.Attribute("name") == resources.GetString("ValueName"))
                                .Select(v => v.Value).FirstOrDefault();
                        }
                        catch (IOException) { }
                        catch (XmlException) { }
                    }
                    // The program is ended whether or not the value showed up, since it keeps
                    // waiting at its question.
                    End(program);
                }
            }
            finally
            {
                // Xvfb is ended in finally, so a failed run leaves no display server behind.
                End(xvfb);
            }

            Assert.Equal(resources.GetString("ValueVal"), written);
        }
    }
}
