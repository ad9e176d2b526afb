/*
 * Checks for administrator rights and returns -1 without them, otherwise starts the
 * WaveFrontKernel service if it is stopped and blocks until it runs, returning 0.
 */
namespace WaveFrontKernelService
{
    using System;
    using System.ServiceProcess;
    using System.Security.Principal;

    class Program
    {
        static int Main(string[] args)
        {

            // can only start service if have admin rights
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                // not an administrator!
                return -1;
            }

            ServiceController sc = new ServiceController("WaveFrontKernel");
            TimeSpan timeout = new TimeSpan(0, 0, 30);

            // Only Stopped triggers a start; a paused or pending service also returns 0 untouched.
            if (sc.Status == ServiceControllerStatus.Stopped)
            {
                sc.Start();
                // Throws a timeout exception if the service is not Running within thirty seconds.
                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            return 0;
        }
    }
}
