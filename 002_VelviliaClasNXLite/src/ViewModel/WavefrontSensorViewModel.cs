/*
 * Keeps the wavefront sensor settings and on-screen state in step with the shared WavefrontClient
 * instance. The constructor copies the saved camera plugin and format into the selected
 * properties. The plugin setter stops acquisition, sets the plugin on the client and loads its
 * format list. The format setter then starts acquisition on a worker task. Loading a reference
 * file goes to the client first, and the paths are saved only if that succeeds. UpdateWFS turns
 * the sensor's zero values into blank fields, and both Settings and UIState are written by every
 * path, so they must be set before the other properties are.
 */
using Velvilia.WavefrontToolkit.Utility;
using System.Windows.Input;
using Microsoft.Win32;
using System;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.ApiInterface;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Velvilia.WaveFrontAPI;
using System.IO;
using System.Threading.Tasks;

namespace Velvilia.ClasNXLite.ViewModel
{
    public class WavefrontSensorViewModel : NotificationObject
    {
        private ICommand _LoadReferenceFileCommand;
        private WavefrontSettingsModel _Settings;
        private UIStateModel _UIState;
        private string _SelectedCameraPlugin;
        private string _SelectedCameraFormat;

        public WavefrontSensorViewModel(WavefrontSettingsModel settings, UIStateModel uiState)
        {
            // Settings and UIState are assigned first because the selection setters below write
            // into both. The plugin is set before the format because the format step starts
            // acquisition with Settings.CameraPlugin.
            Settings = settings;
            UIState = uiState;
            SelectedCameraPlugin = Settings.CameraPlugin;
            SelectedCameraFormat = Settings.CameraFormat;
            UpdateWFS();
        }

        #region Commands

        public ICommand LoadReferenceFileCommand
        {
            get
            {
                // The command is built on first access and the same instance is returned after
                // that.
                if (_LoadReferenceFileCommand == null)
                {
                    _LoadReferenceFileCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            OpenFileDialog openFileDlg = new OpenFileDialog();
                            openFileDlg.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Velvilia", "Wavefront", "Reference");
                            openFileDlg.Title = "Open";
                            openFileDlg.Filter = "Wavefront Reference(*.REF;*.AOI)|*.REF;*.AOI";
                            openFileDlg.DereferenceLinks = true;
                            // ShowDialog returns a nullable bool, so cancelling or closing the
                            // dialog gives false and nothing is loaded.
                            if (openFileDlg.ShowDialog() == true && openFileDlg.FileName != String.Empty)
                            {
                                try
                                {
                                    // If the client rejects the file, it throws before the
                                    // settings lines run, so the saved reference stays as it was
                                    // and the error text is shown instead.
                                    WavefrontClient.Instance.LoadReference(Path.GetFullPath(openFileDlg.FileName));
                                    Settings.ReferenceFileLocation = Path.GetFullPath(openFileDlg.FileName);
                                    Settings.ReferenceFileName = Path.GetFileName(openFileDlg.FileName);
                                    // The directory comes from the full path already stored. For
                                    // example, D:\ref\a.REF gives location D:\ref\a.REF, name
                                    // a.REF and path D:\ref.
                                    Settings.ReferenceFilePath = Path.GetDirectoryName(Settings.ReferenceFileLocation);
                                    // Re-reads the sensor values from the client so UIState
                                    // matches it after the load.
                                    UpdateWFS();
                                }
                                catch (WavefrontAPIException e)
                                {
                                    MessageReporting.ShowModalMessageBox(e.Message);
                                }
                            }
                        }
                    };
                }
                return _LoadReferenceFileCommand;
            }
        }

        #endregion

        /// <summary>
        /// Copies the sensor geometry into UIState, where a value of 0 from the sensor becomes null
        /// so the field shows blank. Lengths go through MetersToMillimeters. For example, PhysMag 0
        /// gives UIState null and Settings 1, and PhysMag 2.5 gives 2.5 in both.
        /// </summary>
        internal void UpdateWFS()
        {
            //update the wavefront sensor models
            WavefrontSensor wfs = WavefrontClient.Instance.GetWavefrontSensor();

            UIState.Magnification = wfs.PhysMag == 0 ? null : (double?)wfs.PhysMag;
            // Settings never takes 0 here. An unknown magnification is stored as 1.
            Settings.Magnification = wfs.PhysMag == 0 ? 1 : wfs.PhysMag;
            UIState.FocalLength = wfs.FocalLength == 0 ? null : (double?)Formulas.MetersToMillimeters(wfs.FocalLength);
            UIState.NumLensletsX = wfs.NumLensletsX == 0 ? null : (int?)wfs.NumLensletsX;
            UIState.NumLensletsY = wfs.NumLensletsY == 0 ? null : (int?)wfs.NumLensletsY;
            UIState.LensletWidth = wfs.LensletSizeX == 0 ? null : (double?)Formulas.MetersToMillimeters(wfs.LensletSizeX);
            UIState.LensletHeight = wfs.LensletSizeY == 0 ? null : (double?)Formulas.MetersToMillimeters(wfs.LensletSizeY);
        }

        public WavefrontSettingsModel Settings
        {
            get { return _Settings; }
            set { NotifyIfModified(ref _Settings, value, "Settings"); }
        }
        public UIStateModel UIState
        {
            get { return _UIState; }
            set { NotifyIfModified(ref _UIState, value, "UIState"); }
        }
        public string SelectedCameraPlugin
        {
            get { return _SelectedCameraPlugin; }
            set
            {
                // Acquisition is stopped on every set, before the change check, so it also stops
                // when the same or an empty plugin is chosen.
                WavefrontClient.Instance.StopRawFrameThread(true);
                NotifyIfModified(ref _SelectedCameraPlugin, value, "SelectedCameraPlugin");
                Settings.CameraPlugin = value;
                UIState.CameraStatus = string.Empty;
                UIState.CameraStatusBackground = Brushes.Transparent;
                UIState.CameraStatusForeground = Brushes.Black;
                // A null or empty plugin only clears the status. CameraFormats keeps its previous
                // list.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        WavefrontClient.Instance.SetCameraPlugin(value);
                        // A new collection replaces the old format list rather than filling it in
                        // place.
                        UIState.CameraFormats = new ObservableCollection<string>(WavefrontClient.Instance.GetCameraFormats());
                    }
                    catch (WavefrontAPIException)
                    {
                        // On failure the format list is emptied, so no stale formats from the
                        // previous plugin can be picked.
                        UIState.CameraFormats = new ObservableCollection<string>();
                        UIState.CameraStatus = WFSettingsResources.CameraStatusFailure;
                        UIState.CameraStatusBackground = Brushes.Red;
                        UIState.CameraStatusForeground = Brushes.White;
                    }
                }
            }
        }
        public string SelectedCameraFormat
        {
            get { return _SelectedCameraFormat; }
            set
            {
                NotifyIfModified(ref _SelectedCameraFormat, value, "SelectedCameraFormat");
                // SelectCameraFormat runs on every set, even when the value is unchanged, and the
                // setter returns before the camera work finishes.
                SelectCameraFormat(value);
            }
        }
        /// <summary>
        /// The camera work runs on a thread-pool task, so UIState is written from that thread. The
        /// caller does not wait for the camera to be ready.
        /// </summary>
        private async void SelectCameraFormat(string format)
        {
            await Task.Run(() =>
            {
                // A null or empty format returns before the settings, the camera or the status are
                // touched.
                if (string.IsNullOrEmpty(format)) return;
                Settings.CameraFormat = format;
                // Acquisition is stopped before the format changes, and the status shows
                // initializing until one of the branches below sets success or failure.
                WavefrontClient.Instance.StopRawFrameThread(true);
                UIState.CameraStatus = WFSettingsResources.CameraStatusInitializing;
                UIState.CameraStatusBackground = Brushes.Transparent;
                UIState.CameraStatusForeground = Brushes.Black;
                // SetCameraFormat reports failure as false rather than by throwing. That case
                // clears the camera size fields below.
                if (WavefrontClient.Instance.SetCameraFormat(Settings.CameraFormat))
                {
                    try
                    {
                        // Acquisition uses the plugin, format and integration time saved in
                        // Settings.
                        WavefrontClient.Instance.StartRawFrameThread(Settings.CameraPlugin, Settings.CameraFormat, Settings.IntegrationTime);
                    }
                    catch (WavefrontAPIException)
                    {
                        MessageReporting.ShowModalMessageBox(ApplicationResources.FrameThreadStartError);
                        UIState.CameraStatus = WFSettingsResources.CameraStatusFailure;
                        UIState.CameraStatusBackground = Brushes.Red;
                        UIState.CameraStatusForeground = Brushes.White;
                        // Returning here skips the property read, so the pixel fields keep their
                        // earlier values.
                        return;
                    }

                    // The camera properties are read only once acquisition has started. Pixel
                    // sizes are converted with MetersToMicrons.
                    CameraProperties prop = WavefrontClient.Instance.GetCameraProperties();
                    UIState.MaxHorPixels = prop.MaxHorPixels;
                    UIState.MaxScanLines = prop.MaxScanLines;
                    UIState.PixelSizeX = Formulas.MetersToMicrons(prop.PixelSizeX);
                    UIState.PixelSizeY = Formulas.MetersToMicrons(prop.PixelSizeY);

                    UIState.CameraStatus = WFSettingsResources.CameraStatusSuccess;
                    UIState.CameraStatusBackground = Brushes.Green;
                    UIState.CameraStatusForeground = Brushes.White;
                }
                else
                {
                    UIState.MaxHorPixels = null;
                    UIState.MaxScanLines = null;
                    UIState.PixelSizeX = null;
                    UIState.PixelSizeY = null;
                    UIState.CameraStatus = WFSettingsResources.CameraStatusFailure;
                    UIState.CameraStatusBackground = Brushes.Red;
                    UIState.CameraStatusForeground = Brushes.White;
                }
            });
        }
        
    }
}
