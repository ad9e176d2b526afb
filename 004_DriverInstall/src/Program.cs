/*
 * Installs two driver INF packages from the folder given as the sole argument, running pnputil
 * hidden for each and waiting for it to exit before starting the next.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DriverInstall
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string inf_path;
            Process p;

            // Returns -1 without installing anything unless exactly one argument is given.
            if (args.Length != 1)
            {
                return -1;
            }

            // Install mchpusb driver

            inf_path = Path.Combine(args[0], "Driver", "mchpusb.inf");
            p = new Process();
            // The quotes keep a path containing spaces as one pnputil argument.
            p.StartInfo = new ProcessStartInfo("pnputil.exe", "-i -a \"" + inf_path + "\"");
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.WaitForExit();

            // Install epixxcw6 driver

            string folder = "Win10";

            // Any major version below 10, such as 6 on Windows 7, picks the Win7 package.
            if (Environment.OSVersion.Version.Major < 10)
            {
                folder = "Win7";
            }

            inf_path = Path.Combine(args[0], "Driver", folder, "epixxcw6.inf");
            p = new Process();
            p.StartInfo = new ProcessStartInfo("pnputil.exe", "-i -a \"" + inf_path + "\"");
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.WaitForExit();

            // Returns 0 without reading either pnputil exit code.
            return 0;
        }
    }
}
