/*
 * Opens a machine-wide registry key for writing, stores one resource-defined value in it and
 * reports the outcome in message boxes. A missing key or a failed write shows its own error and
 * returns early. A successful write offers a restart. Any other path, such as an exception
 * swallowed while opening the key, reaches the administrator-rights message. The success flag is
 * the only state carried from the write to the final branch.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Windows.Forms;
using ConfigureEpix.Properties;

namespace ConfigureEpix
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            bool success = false;

            try {
                // Passing true asks for write access: the call returns null when the key is absent
                // and throws SecurityException when write access is not permitted.
                var key = Registry.LocalMachine.OpenSubKey(Resources.KeyPath, true);
                if (key != null)
                {
                    bool error = false;
                    try
                    {
                        key.SetValue(Resources.ValueName, Resources.ValueVal);
                        // Set only after SetValue returns without throwing, so every caught
                        // exception leaves it false.
                        success = true;
                    }
                    catch (ArgumentNullException)
                    {
                        error = true;
                    }
                    catch (ArgumentException)
                    {
                        error = true;
                    }
                    catch (ObjectDisposedException)
                    {
                        error = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        error = true;
                    }
                    catch (SecurityException)
                    {
                        error = true;
                    }
                    catch (IOException)
                    {
                        error = true;
                    }
                    key.Close();

                    // Returning here keeps the administrator-rights message from also being shown
                    // after a write error.
                    if (error)
                    {
                        MessageBox.Show(Resources.SetValError, Resources.FailCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(Resources.KeyDoesNotExist, Resources.FailCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (ArgumentNullException)
            {
                // We know this is not null.
            }
            catch (ObjectDisposedException)
            {
                // We know key is open.
            }
            catch (SecurityException)
            {
            }

            // Stays false when an outer catch swallowed an exception, which sends control to the
            // administrator-rights message.
            if (success)
            {
                DialogResult result = MessageBox.Show(Resources.Success,
                    Resources.SuccessCaption, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    var psi = new ProcessStartInfo(Resources.ShutdownFileName, Resources.ShutdownArgs);
                    // With shell execution off, CreateNoWindow takes effect and no console window
                    // appears.
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;
                    Process.Start(psi);
                }
            }
            else
            {
                MessageBox.Show(Resources.AdminPrivError, Resources.FailCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
