/*
 * Reaches an internal static licensing class by reflection and checks its answers when no licence
 * is held. Call invokes a static method by name, and Get reads a property by name from the object
 * it returns. The tests therefore depend on member names found at run time, not on compiled types.
 * They cover the licence check, online activation, field validation and the request file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Velvilia.ClasNXLite.Resources;
using Xunit;

namespace Velvilia.Tests
{
    /// <summary>
    /// 002's licence check (Utility/Licensing, internal) over the RLM stand-in, which holds no licence.
    /// </summary>
    public class LicensingTests
    {
        /// <summary>
        /// Assembly.GetType returns null for an unknown name, and every Call would then throw a
        /// NullReferenceException.
        /// </summary>
        private static readonly Type Licensing = typeof(LicenseResources).Assembly.GetType("Velvilia.ClasNXLite.Utility.Licensing");

        private static object Call(string method, params object[] args)
        {
            // The target is null because the methods are static. An exception thrown inside the
            // method arrives wrapped in a TargetInvocationException.
            return Licensing.GetMethod(method).Invoke(null, args);
        }

        private static object Get(object info, string property)
        {
            return info.GetType().GetProperty(property).GetValue(info);
        }

        [Fact]
        public void CheckForLicense_IsRefusedWithTheLibraryError()
        {
            object info = Call("CheckForLicense");

            Assert.False((bool)Get(info, "LicenseValid"));
            // The message comes from the licence library and is compared word for word.
            Assert.Equal("No authorization for product", Get(info, "ErrorString"));
        }

        [Fact]
        public void OnlineActivation_IsRefusedWithTheLibraryError()
        {
            object info = Call("AttemptOnlineAct", "KEY-1", "Ann Lee", "ann@example.com", "555 0100");

            Assert.False((bool)Get(info, "LicenseValid"));
            Assert.StartsWith("Online activation is not available", (string)Get(info, "ErrorString"));
        }

        [Fact]
        public void ValidateFields_NamesEachMissingOrBadField()
        {
            // With all four fields empty, the four missing-field messages come back joined in the
            // order key, name, email, phone. A bad email alone gives only InvalidEmail, and valid
            // fields give the empty string.
            Assert.Equal(LicenseResources.MissingActKey + LicenseResources.MissingName + LicenseResources.MissingEmail + LicenseResources.MissingPhone,
                         Call("ValidateFields", "", "", "", ""));
            Assert.Equal(LicenseResources.InvalidEmail, Call("ValidateFields", "KEY-1", "Ann Lee", "not an address", "555 0100"));
            Assert.Equal("", Call("ValidateFields", "KEY-1", "Ann Lee", "ann@example.com", "555 0100"));
        }

        [Fact]
        public void GenerateToken_WritesTheRequestFileToTheDesktop()
        {
            // Mono takes the desktop folder from XDG_DESKTOP_DIR.
            string desktop = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // XDG_DESKTOP_DIR is set for the whole test process, which is why finally clears it
            // again.
            Directory.CreateDirectory(desktop);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                // The empty string is the method's answer when it succeeds.
                Assert.Equal("", Call("GenerateToken", "KEY-1", "Ann Lee", "ann@example.com", "555 0100"));

                // Single fails unless the method wrote exactly one file into the folder.
                string[] lines = File.ReadAllLines(Directory.GetFiles(desktop).Single());
                Assert.Equal(new[] { "KEY-1", "Ann Lee", "ann@example.com", "555 0100" }, lines.Skip(2).Take(4));
                // The seventh line must hold something that the method adds beyond the fields.
                Assert.NotEqual("", lines[6]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                Directory.Delete(desktop, true);
            }
        }
    }
}
