/*
 * Stand-in for the RLM licence library (namespace Reprise, class RLM), with only the members that
 * 002's Utility/Licensing.cs calls. It opens licensing handles and reports this machine's host id,
 * but it holds no licence and reaches no activation server: every licence checkout and every online
 * activation is refused with an error status and its message. Nothing here grants a licence.
 * The string results are returned as strings; marshalToString passes them on.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

namespace Reprise
{
    public static class RLM
    {
        private const int NoHandle = -101;
        private const int NoAuthorization = -1;
        private const int ActivationUnavailable = -1001;

        private static int _LastHandle;

        public static IntPtr rlm_init(string licensePath, string argv0, string license)
        {
            return new IntPtr(Interlocked.Increment(ref _LastHandle));
        }

        public static int rlm_stat(IntPtr handle)
        {
            return handle == IntPtr.Zero ? NoHandle : 0;
        }

        public static void rlm_close(IntPtr handle)
        {
        }

        public static IntPtr rlm_checkout(IntPtr handle, string product, string version, int count)
        {
            return new IntPtr(Interlocked.Increment(ref _LastHandle));
        }

        /// <summary>
        /// Status of a checkout: always refused, as no licence is held.
        /// </summary>
        public static int rlm_license_stat(IntPtr license)
        {
            return NoAuthorization;
        }

        public static int rlm_license_type(IntPtr license)
        {
            return 0;
        }

        public static string rlm_license_exp(IntPtr license)
        {
            return string.Empty;
        }

        public static int rlm_license_exp_days(IntPtr license)
        {
            return 0;
        }

        public static string rlm_errstring(IntPtr license, IntPtr handle, byte[] buffer)
        {
            return rlm_errstring_num(rlm_license_stat(license), buffer);
        }

        public static string rlm_errstring_num(int status, byte[] buffer)
        {
            string message;
            switch (status)
            {
                case NoHandle: message = "Licensing not initialized"; break;
                case NoAuthorization: message = "No authorization for product"; break;
                case ActivationUnavailable: message = "Online activation is not available: no activation server can be reached"; break;
                default: message = "Licensing error " + status; break;
            }
            Fill(buffer, message);
            return message;
        }

        public static string marshalToString(string value)
        {
            return value ?? string.Empty;
        }

        public static IntPtr rlm_act_new_handle(IntPtr handle)
        {
            return new IntPtr(Interlocked.Increment(ref _LastHandle));
        }

        public static int rlm_act_set_handle(IntPtr activationHandle, int what, IntPtr value)
        {
            return 0;
        }

        public static void rlm_act_destroy_handle(IntPtr activationHandle)
        {
        }

        /// <summary>
        /// Online activation: refused, the licence buffer is left empty.
        /// </summary>
        public static int rlm_activate(IntPtr handle, string url, string activationKey, int count, byte[] license, IntPtr activationHandle)
        {
            return ActivationUnavailable;
        }

        /// <summary>
        /// Writes this machine's host id into the buffer: the address of its first active network
        /// interface, or the machine name when it has none.
        /// </summary>
        public static int rlm_hostid(IntPtr handle, int type, byte[] buffer)
        {
            string hostId = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => string.Concat(n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2"))))
                .FirstOrDefault(a => a.Length > 0) ?? Environment.MachineName;
            Fill(buffer, hostId);
            return 0;
        }

        private static void Fill(byte[] buffer, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, buffer.Length - 1));
        }
    }
}
