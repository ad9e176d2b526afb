/*
 * Sets the machine-wide PUREGEV_ROOT variable to a fixed SDK folder, reports success or the
 * exception, then pauses.
 */
using System;

namespace LorreLin
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Configuring system for the EBUS SDK Certificate.");

            try
            {
                // Machine scope needs administrator rights; without them this throws and the catch
                // reports it.
                Environment.SetEnvironmentVariable("PUREGEV_ROOT", @"C:\Program Files (x86)\Pleora Technologies Inc\eBUS SDK", EnvironmentVariableTarget.Machine);

                Console.WriteLine("Success!");
            }
            catch (Exception e)
            {
                Console.WriteLine("Error!");
                Console.WriteLine((e.InnerException ?? e).ToString());
            }

            // Keeps the output visible for three seconds before the program exits.
            System.Threading.Thread.Sleep(3000);
        }
    }
}
