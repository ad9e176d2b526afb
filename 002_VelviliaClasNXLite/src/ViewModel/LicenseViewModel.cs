/*
 * Drives a license activation dialog through one LicenseModel that holds every value the view
 * shows: step, button texts, entered details, chosen file path and error text. The navigation
 * commands move LicenseStep between 0, 1 and 2 and turn the back button on or off. SubmitLogic
 * either activates online or writes a token file, chosen by which activate command ran last.
 * InstallLogic copies a chosen license file into the install folder and rechecks the license. Both
 * disable input, clear the error, do their work and re-enable input; on success they run
 * ExitCommand, which otherwise stops the raw frame thread and shuts the application down.
 */
using Velvilia.WavefrontToolkit.Utility;
using Velvilia.ClasNXLite.Models;
using System;
using System.Security.Principal;
using Velvilia.ClasNXLite.Utility;
using Velvilia.ClasNXLite.Resources;
using System.Windows.Input;
using System.IO;
using System.Windows;
using Velvilia.ClasNXLite.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace Velvilia.ClasNXLite.ViewModel
{
    class LicenseViewModel : NotificationObject
    {
        /// <summary>
        /// The model starts at the default step with back disabled, and the path holds the
        /// NoFileSelected text that InstallLogic later treats as "no file".
        /// </summary>
        public LicenseViewModel()
        {
            LicModel = new LicenseModel();
            LicModel.ActivationSuccessful = false;
            LicModel.BackButtonEnabled = false;
            LicModel.LicensePath = LicenseResources.NoFileSelected;
            LicModel.CanExecute = true;
        }

        #region Properties

        private LicenseModel _LicModel;
        public LicenseModel LicModel
        {
            get { return _LicModel; }
            set { NotifyIfModified(ref _LicModel, value); }
        }

        #endregion // Properties

        #region Commands

        private ICommand _OnlineActivate;
        public ICommand OnlineActivate
        {
            get
            {
                // Each command is built on the first read and cached through ??, so bindings
                // always get the same instance.
                return _OnlineActivate ??
                    (_OnlineActivate = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            // SubmitLogic branches on OnlineActivation, so whichever of this
                            // command or OfflineActivate ran last decides whether Submit activates
                            // online or writes a token.
                            LicModel.SubmitButtonText = LicenseResources.SubmitText;
                            LicModel.OnlineActivation = true;
                            LicModel.LicenseStep = 1;
                            LicModel.BackButtonEnabled = true;
                        }
                    });
            }
        }

        private ICommand _OfflineActivate;
        public ICommand OfflineActivate
        {
            get
            {
                return _OfflineActivate ??
                    (_OfflineActivate = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            LicModel.SubmitButtonText = LicenseResources.SaveText;
                            LicModel.OnlineActivation = false;
                            LicModel.LicenseStep = 1;
                            LicModel.BackButtonEnabled = true;
                        }
                    });
            }
        }

        private ICommand _OfflineInstall;
        public ICommand OfflineInstall
        {
            get
            {
                return _OfflineInstall ??
                    (_OfflineInstall = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            // Step 2 leaves OnlineActivation and the button text as they were,
                            // since installing a file uses InstallCommand rather than Submit.
                            LicModel.LicenseStep = 2;
                            LicModel.BackButtonEnabled = true;
                        }
                    });
            }
        }

        private ICommand _SubmitCommand;
        public ICommand SubmitCommand
        {
            get
            {
                return _SubmitCommand ??
                    (_SubmitCommand = new DelegateCommand()
                    {
                        CommandAction = x => SubmitLogic()
                    });
            }
        }

        private ICommand _BrowseCommand;
        public ICommand BrowseCommand
        {
            get
            {
                return _BrowseCommand ??
                    (_BrowseCommand = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            // The old error is cleared even if the dialog is then cancelled.
                            LicModel.ErrorText = string.Empty;
                            OpenFileDialog dlg = new OpenFileDialog();
                            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                            dlg.Filter = LicenseResources.OpenDialogFilter;
                            dlg.DereferenceLinks = true;
                            // ShowDialog returns a nullable bool, and only true means a file was
                            // picked; on cancel the previous path, possibly the placeholder,
                            // stays.
                            bool? result = dlg.ShowDialog();
                            if (result == true)
                            {
                                LicModel.LicensePath = dlg.FileName;
                            }
                        }
                    });
            }
        }

        private ICommand _InstallCommand;
        public ICommand InstallCommand
        {
            get
            {
                return _InstallCommand ??
                    (_InstallCommand = new DelegateCommand()
                    {
                        CommandAction = x => InstallLogic()
                    });
            }
        }

        private ICommand _BackCommand;
        public ICommand BackCommand
        {
            get
            {
                return _BackCommand ??
                    (_BackCommand = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            // Back returns to step 0 but keeps the entered details and the
                            // OnlineActivation choice.
                            LicModel.LicenseStep = 0; 
                            LicModel.BackButtonEnabled = false;
                            LicModel.ErrorText = string.Empty;
                        }
                    });
            }
        }

        private ICommand _ExitCommand;
        public ICommand ExitCommand
        {
            get
            {
                return _ExitCommand ??
                    (_ExitCommand = new DelegateCommand()
                    {
                        CommandAction = x =>
                        {
                            // Success closes the dialog and shows a message; any other exit, such
                            // as quitting before activating, stops the raw frame thread and then
                            // shuts the whole application down.
                            if (LicModel.ActivationSuccessful)
                            {
                                SystemCommands.CloseWindowCommand.Execute(true, null);
                                Velvilia.WavefrontToolkit.Utility.MessageReporting.ShowModalMessageBox(LicenseResources.ActivationSuccessfulText);
                            }
                            else
                            {
                                Velvilia.ClasNXLite.ApiInterface.WavefrontClient.Instance.StopRawFrameThread(true);
                                Application.Current.Shutdown();
                            }
                        }
                    });
            }
        }

        #endregion // Commands

        #region Private Methods

        private async void SubmitLogic()
        {
            // Back and CanExecute stay off while the work runs, so neither can be used again until
            // the end of the method turns them back on.
            LicModel.BackButtonEnabled = false;
            LicModel.CanExecute = false;
            await AsyncClearError();
            if (LicModel.OnlineActivation)
            {
                // On a valid license the model is marked successful and the buttons are re-enabled
                // before ExitCommand runs, since Exit closes the window only when
                // ActivationSuccessful is true.
                LicenseInfo LicInfo = Licensing.AttemptOnlineAct(LicModel.ActivationKey, LicModel.FullName, LicModel.EmailAddress, LicModel.PhoneNumber);
                if (LicInfo.LicenseValid == true)
                {
                    LicModel.ActivationSuccessful = true;
                    LicModel.CanExecute = true;
                    LicModel.BackButtonEnabled = true;
                    ExitCommand.Execute(null);
                }
                else
                {
                    LicModel.ErrorText = LicInfo.ErrorString;
                }

            }
            else
            {
                // The string GenerateToken returns is read as error text: empty means the token
                // file was written, and anything else is shown as the error.
                string tokenPath = Licensing.GenerateToken(LicModel.ActivationKey, LicModel.FullName, LicModel.EmailAddress, LicModel.PhoneNumber);
                if (string.IsNullOrEmpty(tokenPath))
                {
                    MessageBox.Show(LicenseResources.TokenFileWritten);
                }
                else
                {
                    LicModel.ErrorText = tokenPath;
                }
            }
            LicModel.BackButtonEnabled = true;
            LicModel.CanExecute = true;
        }
        private async void InstallLogic()
        {
            LicModel.BackButtonEnabled = false;
            LicModel.CanExecute = false;
            await AsyncClearError();
            // Both an empty path and the unchanged placeholder from the constructor count as no
            // file; input is re-enabled here because this path returns early.
            if (string.IsNullOrEmpty(LicModel.LicensePath) || LicModel.LicensePath.Equals(LicenseResources.NoFileSelected))
            {
                LicModel.ErrorText = LicenseResources.NoLicenseSelectedError;
                LicModel.BackButtonEnabled = true;
                LicModel.CanExecute = true;
                return;
            }

            string fileName = Path.GetFileNameWithoutExtension(LicModel.LicensePath);
            string fileExtension = Path.GetExtension(LicModel.LicensePath);
            int fileNum = 0;
            string fileInstallLoc = string.Empty;
            // A counter is appended to the name until a free path is found: for "site.lic",
            // "site0.lic" is tried first, then "site1.lic" if that already exists.
            do
            {
                fileInstallLoc = LicenseResources.LicenseInstallLocation;
                fileInstallLoc = Path.Combine(fileInstallLoc, fileName + fileNum + fileExtension);
                ++fileNum;
            } while (File.Exists(fileInstallLoc));
            // File.Copy does not overwrite here, so it relies on the loop above having found a
            // name that did not exist when checked.
            File.Copy(LicModel.LicensePath, fileInstallLoc);

            // CheckForLicense takes no path, so the result reflects whatever it checks after the
            // copy, not only the copied file.
            LicenseInfo licInfo = Licensing.CheckForLicense();
            if (licInfo.LicenseValid)
            {
                LicModel.ActivationSuccessful = true;
                ExitCommand.Execute(null);
            }
            else
            {
                LicModel.ErrorText = licInfo.ErrorString;
            }

            LicModel.BackButtonEnabled = true;
            LicModel.CanExecute = true;
        }

        /// <summary>
        /// Clears the error on a thread pool thread and waits 500 ms there, so callers awaiting it
        /// pause with the error blank without blocking the UI thread.
        /// </summary>
        private Task AsyncClearError()
        {
            return Task.Run(() => 
            {
                LicModel.ErrorText = string.Empty;
                System.Threading.Thread.Sleep(500);
            });
        }

        #endregion // Private Methods
    }
}
