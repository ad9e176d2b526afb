/*
 * View model of the main window. It holds the models the main window and its dialogs share
 * (settings, UI state, IO state, graph data, the current measurement), runs the measurement tasks of
 * MeasurementProcess (acquire, recalculate, analyze a loaded file), puts their results into the
 * graph data and the UI state, and saves the settings on exit.
 */
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Exceptions;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.Utility;
using Velvilia.ClasNXLite.Windows;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Graphing;
using Velvilia.WavefrontToolkit.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.ViewModel
{
    /// <summary>
    /// Each command is built on first read and then reused, so every binding to a command gets the
    /// same instance. MeasurementInProgress and RecalculateInProgress in UIState act as the busy
    /// flags. Each command that starts kernel work checks both flags first, so only one
    /// measurement, recalculation or file analysis runs at a time.
    /// </summary>
    public class MainWindowViewModel : NotificationObject
    {
        /// <summary>
        /// The settings folder sits under the machine-wide application data folder, so all users of
        /// the machine share it. It is computed once when the type loads.
        /// </summary>
        private static readonly string SettingsDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Velvilia", "Wavefront");
        private static readonly string SettingsFileLocation = Path.Combine(SettingsDirectory, "WavefrontSettings.xml");
        /// <summary>
        /// The second file holds the save and load choices. It is written on exit and also by
        /// ApplySaveOptionsCommand.
        /// </summary>
        private static readonly string IOStateFileLocation = Path.Combine(SettingsDirectory, "AutoSaveSettings.xml");

        private WavefrontSettingsModel _Settings;
        private UIStateModel _UIState;
        private IOStateModel _IOState;
        private GraphDataModel _GraphData;
        private WavefrontDataModel _CurrentData;
        private WavefrontSensorViewModel _WFSViewModel;
        private MeasurementProcess _Process;
        /// <summary>
        /// Acquire, Recalculate and LoadFile each replace this with a fresh source, and the Stop
        /// branches of the commands cancel whichever one is current. It stays null until the first
        /// run, which is why ExitCommand checks it.
        /// </summary>
        private CancellationTokenSource _CancelSource;
        /// <summary>
        /// Set once by ExitCommand. It makes a second exit request return at once and stops
        /// RestartRawFrameThread from starting the frames again during shutdown.
        /// </summary>
        private bool _Exiting;
        private System.Windows.Threading.DispatcherTimer _RawFrameTimer;

        private ICommand _AcquireCommand;
        private ICommand _RecalculateCommand;
        private ICommand _LoadCommand;
        private ICommand _ReScaleDVACommand;
        private ICommand _ExitCommand;
        private ICommand _AboutCommand;

        public MainWindowViewModel()
        {
            try
            {
                // Only CLASNXIOException falls back to default settings. Any other exception
                // escapes the constructor and the window gets no view model.
                Settings = WavefrontSettingsModel.LoadSettings(SettingsFileLocation);
            }
            catch (CLASNXIOException)
            {
                Settings = new WavefrontSettingsModel();
            }

            try
            {
                // Same fallback as for the settings: a missing or unreadable IO state file yields
                // a fresh IOStateModel.
                IOState = IOStateModel.LoadSettings(IOStateFileLocation);
            }
            catch (CLASNXIOException)
            {
                IOState = new IOStateModel();
            }
            // autosave writes to the default data folder, which a new machine does not have yet
            Directory.CreateDirectory(FileIOResources.DefaultSaveDirectory);

            UIState = new UIStateModel();
            GraphData = new GraphDataModel();
            _Process = new MeasurementProcess();
            // Needs Settings and UIState, so it must come after both are assigned above.
            WFSViewModel = new WavefrontSensorViewModel(Settings, UIState);

            // the camera image shows the live frame, polled as the mask editor and the transform wizard do
            _RawFrameTimer = new System.Windows.Threading.DispatcherTimer();
            // 100 ms gives about ten polls a second. DispatcherTimer ticks on the UI thread, so
            // the tick can set UIState.RawFrame without marshalling.
            _RawFrameTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            // Whatever GetCurrentRawFrame returns, null included, is put into UIState as is.
            _RawFrameTimer.Tick += (sender, e) => UIState.RawFrame = WavefrontClient.Instance.GetCurrentRawFrame();
            _RawFrameTimer.Start();
        }

        #region Properties

        public WavefrontSettingsModel Settings
        {
            get { return _Settings; }
            set { NotifyIfModified(ref _Settings, value); }
        }

        public UIStateModel UIState
        {
            get { return _UIState; }
            set { NotifyIfModified(ref _UIState, value); }
        }

        public IOStateModel IOState
        {
            get { return _IOState; }
            set { NotifyIfModified(ref _IOState, value); }
        }

        public GraphDataModel GraphData
        {
            get { return _GraphData; }
            set { NotifyIfModified(ref _GraphData, value); }
        }

        /// <summary>
        /// The last measurement, acquired or analyzed from a file; null until there is one.
        /// </summary>
        public WavefrontDataModel CurrentData
        {
            get { return _CurrentData; }
            set { NotifyIfModified(ref _CurrentData, value); }
        }

        public WavefrontSensorViewModel WFSViewModel
        {
            get { return _WFSViewModel; }
            set { NotifyIfModified(ref _WFSViewModel, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Starts a single or a continuous acquisition, or stops the one that is running.
        /// </summary>
        public ICommand AcquireCommand
        {
            get
            {
                if (_AcquireCommand == null)
                {
                    _AcquireCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // The same command acts as Stop. _CancelSource is never null in this
                            // branch, because Acquire creates it before it sets
                            // MeasurementInProgress.
                            if (UIState.MeasurementInProgress)
                                _CancelSource.Cancel();
                            else if (UIState.RecalculateInProgress)
                                MessageReporting.ShowModalMessageBox(ApplicationResources.NeedToStopAcquiringText);
                            else
                                Acquire();
                        }
                    };
                }
                return _AcquireCommand;
            }
        }

        /// <summary>
        /// Recalculates the last measurement with the current settings, or stops the calculation.
        /// </summary>
        public ICommand RecalculateCommand
        {
            get
            {
                if (_RecalculateCommand == null)
                {
                    _RecalculateCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Mirrors AcquireCommand. Recalculate and LoadFile both set
                            // RecalculateInProgress, so this branch can also stop a file analysis
                            // started by LoadCommand.
                            if (UIState.RecalculateInProgress)
                                _CancelSource.Cancel();
                            else if (UIState.MeasurementInProgress)
                                MessageReporting.ShowModalMessageBox(ApplicationResources.NeedToStopAcquiringText);
                            else
                                Recalculate();
                        }
                    };
                }
                return _RecalculateCommand;
            }
        }

        /// <summary>
        /// Loads a saved image, centroid or deviation angle file with its reference and analyzes it.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                if (_LoadCommand == null)
                {
                    _LoadCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Loading is refused rather than queued while either kind of run is
                            // busy, because a load replaces the kernel's data that the run works
                            // on.
                            if (UIState.MeasurementInProgress || UIState.RecalculateInProgress)
                                MessageReporting.ShowModalMessageBox(ApplicationResources.NeedToStopAcquiringText);
                            else
                                LoadFile();
                        }
                    };
                }
                return _LoadCommand;
            }
        }

        /// <summary>
        /// Redraws the deviation angles with the scale factor chosen; nothing to do without a measurement.
        /// </summary>
        public ICommand ReScaleDVACommand
        {
            get
            {
                if (_ReScaleDVACommand == null)
                {
                    _ReScaleDVACommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Uses the data already analysed; only the drawing is redone with the
                            // new UIState.ScaleFactor.
                            if (CurrentData != null)
                                GraphData.CreateDeviationData(CurrentData, UIState.ScaleFactor);
                        }
                    };
                }
                return _ReScaleDVACommand;
            }
        }

        /// <summary>
        /// Stops acquiring, saves the settings and shuts the application down. The main window's
        /// Closing runs it again during the shutdown, so a second run does nothing.
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                if (_ExitCommand == null)
                {
                    _ExitCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // The flag is set before any other step. The Shutdown call at the end
                            // raises the main window's Closing, which runs this command again, and
                            // that second run must return at once.
                            if (_Exiting) return;
                            _Exiting = true;

                            if (_CancelSource != null)
                                _CancelSource.Cancel();
                            // Stops the live frame thread before the settings are written, and
                            // passes true just as the measurement paths do.
                            WavefrontClient.Instance.StopRawFrameThread(true);

                            // A failed save is reported but does not stop the shutdown, so the
                            // settings changed in this session are lost in that case.
                            try
                            {
                                Settings.SaveSettings(SettingsFileLocation);
                                IOState.SaveSettings(IOStateFileLocation);
                            }
                            catch (Exception e)
                            {
                                MessageReporting.ShowModalMessageBox(e.Message);
                            }

                            Application.Current.Shutdown();
                        }
                    };
                }
                return _ExitCommand;
            }
        }

        public ICommand AboutCommand
        {
            get
            {
                if (_AboutCommand == null)
                {
                    _AboutCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Modal, owned by the main window, so it blocks the main window until
                            // it closes.
                            new About { Owner = Application.Current.MainWindow }.ShowDialog();
                        }
                    };
                }
                return _AboutCommand;
            }
        }

        #endregion

        #region Windows: Save As, Save options, Masks, Transform, Expert reference

        private ICommand _SaveAsCommand;
        private ICommand _SaveAsExecuteCommand;
        private ICommand _IOEditClosedCommand;
        private ICommand _SaveOptionsCommand;
        private ICommand _ApplySaveOptionsCommand;
        private ICommand _BrowseSaveDirectoryCommand;
        private ICommand _MasksCommand;
        private ICommand _TransformCommand;
        private ICommand _ExpertReferenceCommand;

        public ICommand SaveAsCommand
        {
            get
            {
                if (_SaveAsCommand == null)
                {
                    _SaveAsCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // BeginEdit must come before the window opens. The window's close runs
                            // IOEditClosedCommand, whose CancelEdit restores the values taken
                            // here.
                            IOState.BeginEdit();
                            new Windows.File.FileSaveAs { Owner = Application.Current.MainWindow, DataContext = this, WindowSaveAsClosedCommand = IOEditClosedCommand }.ShowDialog();
                        }
                    };
                }
                return _SaveAsCommand;
            }
        }

        /// <summary>
        /// Save button of the Save As window: writes the ticked files, then closes the window.
        /// </summary>
        public ICommand SaveAsExecuteCommand
        {
            get
            {
                if (_SaveAsExecuteCommand == null)
                {
                    _SaveAsExecuteCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Only a true result keeps the edits and closes the window. On false
                            // the window stays open with the edits still pending.
                            if (IOState.SaveAs())
                            {
                                // EndEdit has to run before the close, because closing runs
                                // IOEditClosedCommand and its CancelEdit. This order makes the
                                // close keep the saved values instead of dropping them.
                                IOState.EndEdit();
                                SystemCommands.CloseWindowCommand.Execute(true, null);
                            }
                        }
                    };
                }
                return _SaveAsExecuteCommand;
            }
        }

        /// <summary>
        /// Closing of the Save As or Save options window: drops the IO settings' edits that were not kept.
        /// </summary>
        public ICommand IOEditClosedCommand
        {
            get
            {
                if (_IOEditClosedCommand == null)
                {
                    _IOEditClosedCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            IOState.CancelEdit();
                        }
                    };
                }
                return _IOEditClosedCommand;
            }
        }

        public ICommand SaveOptionsCommand
        {
            get
            {
                if (_SaveOptionsCommand == null)
                {
                    _SaveOptionsCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Same edit bracket as Save As. Closing without Apply leaves the IO
                            // state as it was before the window opened.
                            IOState.BeginEdit();
                            new Windows.File.FileSaveOptions { Owner = Application.Current.MainWindow, DataContext = this, WindowClosedCommand = IOEditClosedCommand }.ShowDialog();
                        }
                    };
                }
                return _SaveOptionsCommand;
            }
        }

        /// <summary>
        /// Apply button of the Save options window: keeps the edits, saves the IO settings, closes the window.
        /// </summary>
        public ICommand ApplySaveOptionsCommand
        {
            get
            {
                if (_ApplySaveOptionsCommand == null)
                {
                    _ApplySaveOptionsCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Keeps the edits, then writes the IO state file at once rather than
                            // waiting for exit. The close that follows then finds nothing left to
                            // cancel.
                            IOState.EndEdit();
                            IOState.SaveSettings(IOStateFileLocation);
                            SystemCommands.CloseWindowCommand.Execute(true, null);
                        }
                    };
                }
                return _ApplySaveOptionsCommand;
            }
        }

        public ICommand BrowseSaveDirectoryCommand
        {
            get
            {
                if (_BrowseSaveDirectoryCommand == null)
                {
                    _BrowseSaveDirectoryCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // The dialog opens on the current save folder. Cancelling leaves
                            // SaveDirectory untouched. A folder chosen while an edit is open is
                            // undone by CancelEdit unless that edit is kept.
                            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                            dialog.SelectedPath = IOState.SaveDirectory;
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                IOState.SaveDirectory = dialog.SelectedPath;
                            }
                        }
                    };
                }
                return _BrowseSaveDirectoryCommand;
            }
        }

        public ICommand MasksCommand
        {
            get
            {
                if (_MasksCommand == null)
                {
                    _MasksCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // The mask preview shows the live camera image until there is a
                            // measurement, and the loaded measurement's image after that.
                            MaskViewModel vm = new MaskViewModel(UIState.MaskType, CurrentData == null ? Enums.MaskPreviewEnum.LiveImage : Enums.MaskPreviewEnum.LoadedImage);
                            new Windows.Masks.MaskEditor(vm) { Owner = Application.Current.MainWindow }.ShowDialog();
                            // The mask type is copied back however the editor was closed.
                            UIState.MaskType = vm.MaskModel.BasicType;
                        }
                    };
                }
                return _MasksCommand;
            }
        }

        public ICommand TransformCommand
        {
            get
            {
                if (_TransformCommand == null)
                {
                    _TransformCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            ImageTransformViewModel vm = new ImageTransformViewModel();
                            // ShowDialog returns a nullable bool. Only an explicit true applies
                            // the wizard's choice; false or null leaves Settings.SelectedTransform
                            // as it was.
                            if (new Windows.FlipRotate.ImageTransformWizard(vm) { Owner = Application.Current.MainWindow }.ShowDialog() == true)
                            {
                                Settings.SelectedTransform = vm.TransformModel.SelectedTransform;
                            }
                            // Runs for every way the wizard closes, not only for a confirmed one.
                            vm.Cleanup();
                        }
                    };
                }
                return _TransformCommand;
            }
        }

        public ICommand ExpertReferenceCommand
        {
            get
            {
                if (_ExpertReferenceCommand == null)
                {
                    _ExpertReferenceCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Refuses to open while acquiring or recalculating, because the
                            // creator needs the camera and the kernel to itself.
                            if (UIState.MeasurementInProgress || UIState.RecalculateInProgress)
                            {
                                MessageReporting.ShowModalMessageBox(ApplicationResources.NeedToStopAcquiringText);
                                return;
                            }
                            // the creator acquires on its own, so the live frames stop while it is open
                            WavefrontClient.Instance.StopRawFrameThread(true);
                            // The creator receives the client's service directly, so it works on
                            // the same kernel as the measurements.
                            ExpertReferenceCreatorViewModel vm = new ExpertReferenceCreatorViewModel(WavefrontClient.Instance.Service);
                            new ExpertReferenceCreator(vm) { Owner = Application.Current.MainWindow }.ShowDialog();
                            // it leaves its own reference in the kernel: the next measurement loads the settings' reference again
                            WavefrontClient.Instance.ForgetReference();
                            // Only a finished reference is loaded. Closing the creator without one
                            // still ends with the live frames restarted below.
                            if (vm.NewReferenceReady)
                            {
                                // Load the new reference as the WFS panel's Load reference does.
                                try
                                {
                                    // LoadReference runs first, so if it throws, none of the three
                                    // reference settings below change. For example, a relative
                                    // path refs\a.ref becomes a full path, ReferenceFileName
                                    // becomes a.ref, and ReferenceFilePath becomes the directory
                                    // of the full path.
                                    WavefrontClient.Instance.LoadReference(Path.GetFullPath(vm.NewReferenceFilePath));
                                    Settings.ReferenceFileLocation = Path.GetFullPath(vm.NewReferenceFilePath);
                                    Settings.ReferenceFileName = Path.GetFileName(vm.NewReferenceFilePath);
                                    // Derived from the full location set just above, so that line
                                    // must come first.
                                    Settings.ReferenceFilePath = Path.GetDirectoryName(Settings.ReferenceFileLocation);
                                    WFSViewModel.UpdateWFS();
                                }
                                catch (WavefrontAPIException e)
                                {
                                    MessageReporting.ShowModalMessageBox(e.Message);
                                }
                            }
                            // Runs whether or not a new reference was loaded or its loading
                            // failed.
                            RestartRawFrameThread();
                        }
                    };
                }
                return _ExpertReferenceCommand;
            }
        }

        #endregion

        #region Alignment wizard

        private ICommand _AlignmentCommand;

        /// <summary>
        /// Opens the alignment wizard on the client's API. The wizard acquires and measures on its own, so the live
        /// frames stop while it is open and start again when it closes.
        /// </summary>
        public ICommand AlignmentCommand
        {
            get
            {
                if (_AlignmentCommand == null)
                {
                    _AlignmentCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            if (UIState.MeasurementInProgress || UIState.RecalculateInProgress)
                            {
                                MessageReporting.ShowModalMessageBox(ApplicationResources.NeedToStopAcquiringText);
                                return;
                            }
                            // The live frames stop before the wizard opens, because it acquires on
                            // the same service.
                            WavefrontClient.Instance.StopRawFrameThread(true);
                            new Velvilia.AlignmentWizard.MainWindow(WavefrontClient.Instance.Service) { Owner = Application.Current.MainWindow }.ShowDialog();
                            // Runs after the modal wizard closes, however it was closed.
                            RestartRawFrameThread();
                        }
                    };
                }
                return _AlignmentCommand;
            }
        }

        #endregion

        #region Measurement

        /// <summary>
        /// async void, so no caller can see an exception from here. Every failure is therefore
        /// caught below and shown in UIState.StatusText or a message box. The finally block always
        /// clears the busy flag and restarts the live frames.
        /// </summary>
        private async void Acquire()
        {
            _CancelSource = new CancellationTokenSource();
            UIState.MeasurementInProgress = true;
            // A continuous run offers Stop, a single run offers Cancel. Both go through
            // AcquireCommand's cancel branch.
            UIState.AcquireText = UIState.AcquireContinuous ? AcquireResources.StopAcquireText : AcquireResources.CancelAcquireText;

            try
            {
                do
                {
                    // The task comes back unstarted, so Start must be called before the await.
                    // Awaiting on the UI thread resumes there, so the lines after it can update
                    // Settings and the graphs directly.
                    Task<WavefrontDataModel> measurement = _Process.GetMeasurementTask(Settings, UIState, IOState, _CancelSource);
                    measurement.Start();
                    WavefrontDataModel data = await measurement;

                    // a new measurement replaces any file analysis
                    Settings.FilePath = null;
                    Settings.FileExtension = null;
                    Settings.FileRefPath = null;
                    // null marks the data as acquired, not analysed from a file. If the task
                    // returned null because of a cancel, ShowResults throws
                    // OperationCanceledException, which the catch below turns into the cancelled
                    // status.
                    ShowResults(data, null);
                }
                while (UIState.AcquireContinuous && !_CancelSource.IsCancellationRequested);
            }
            catch (OperationCanceledException)
            {
                // A cancel is not an error, so it sets only the status text and shows no message
                // box.
                UIState.StatusText = ApplicationResources.MeasurementCancelledText;
            }
            catch (Exception e)
            {
                UIState.StatusText = ApplicationResources.MeasurementErrorText;
                MessageReporting.ShowModalMessageBox(e.Message);
            }
            finally
            {
                // Runs on success, cancel and error alike, so the Acquire button always returns to
                // its start text.
                UIState.MeasurementInProgress = false;
                UIState.AcquireText = AcquireResources.StartAcquireText;
                RestartRawFrameThread();
            }
        }

        /// <summary>
        /// Same structure as Acquire, but for one calculation. It sets RecalculateInProgress so
        /// that AcquireCommand refuses to start while it runs.
        /// </summary>
        private async void Recalculate()
        {
            _CancelSource = new CancellationTokenSource();
            UIState.RecalculateInProgress = true;
            UIState.RecalcText = AcquireResources.StopRecalcText;

            try
            {
                // a measurement analyzed from a file is recalculated from that file's data
                Task<WavefrontDataModel> calculation = string.IsNullOrEmpty(Settings.FilePath)
                    ? _Process.RecalculateAsync(Settings, UIState, IOState, _CancelSource)
                    : GetFileAnalysisTask(Settings.FilePath, Settings.FileExtension, Settings.FileRefPath, _CancelSource);
                // Both kinds of task are returned unstarted, so a single Start covers either
                // branch.
                calculation.Start();
                // For acquired data, Settings.FilePath is null, so the recalculated result is
                // marked as not from a file. For a file analysis the same file name is kept.
                ShowResults(await calculation, Settings.FilePath);
            }
            catch (OperationCanceledException)
            {
                UIState.StatusText = ApplicationResources.MeasurementCancelledText;
            }
            catch (Exception e)
            {
                UIState.StatusText = ApplicationResources.MeasurementErrorText;
                MessageReporting.ShowModalMessageBox(e.Message);
            }
            finally
            {
                UIState.RecalculateInProgress = false;
                UIState.RecalcText = AcquireResources.RecalculateText;
                RestartRawFrameThread();
            }
        }

        /// <summary>
        /// Opens a data file chosen by the user, loads it and its reference into the kernel, and
        /// analyses it. It uses the recalculation busy flag and button text, so
        /// RecalculateCommand's Stop cancels it.
        /// </summary>
        private async void LoadFile()
        {
            // Builds one pattern list such as *{0};*{1};*{2} from the three extensions. The filter
            // needs a description|pattern pair, so the same string serves as both halves.
            string filter = string.Format("*{0};*{1};*{2}", FileIOResources.ImageFileExtension,
                FileIOResources.CentroidFileExtension, FileIOResources.DeviationAngleFileExtension);
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Title = ApplicationResources.LoadFileDialogTitle;
            openFileDlg.Filter = filter + "|" + filter;
            openFileDlg.InitialDirectory = IOState.MostRecentLoadedDirectory;
            // A cancelled dialog returns before any flag, kernel state or setting changes.
            if (openFileDlg.ShowDialog() != true)
                return;

            string fileName = openFileDlg.FileName;
            // The extension is lowercased before the comparisons below, so the case of the file
            // name does not matter as long as the resource extensions are lowercase.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            LoadOperation loadOperation;
            if (extension == FileIOResources.ImageFileExtension)
                loadOperation = LoadOperation.ImageFile;
            else if (extension == FileIOResources.CentroidFileExtension)
                loadOperation = LoadOperation.LoadCentroids;
            else if (extension == FileIOResources.DeviationAngleFileExtension)
                loadOperation = LoadOperation.LoadDeviationAngles;
            else
            {
                MessageReporting.ShowModalMessageBox(ApplicationResources.BadDataFileExtension);
                return;
            }

            // Everything up to here can return without cleanup. From this point the try/finally
            // resets the busy flag on every exit path.
            _CancelSource = new CancellationTokenSource();
            UIState.RecalculateInProgress = true;
            UIState.RecalcText = AcquireResources.StopRecalcText;

            try
            {
                WavefrontClient.Instance.StopRawFrameThread(true);
                // FileLoad runs synchronously on the UI thread. A non-success status is turned
                // into an exception, which the general catch below reports.
                CommandStatus status = WavefrontClient.Instance.Service.FileLoad(loadOperation, fileName);
                if (status.Status != StatusCode.Success)
                    throw new WavefrontAPIException(status.StatusString);

                // the data file names its reference; look for it where the last one was found
                string refPath = string.IsNullOrEmpty(IOState.MostRecentLoadedReferenceDirectory)
                    ? Path.GetDirectoryName(fileName) : IOState.MostRecentLoadedReferenceDirectory;
                Tuple<bool, string> reference = _Process.FindAndLoadReference(refPath);
                // This return inside the try still runs the finally block. Settings.FilePath is
                // not changed here, so a later recalculation still uses the previously analysed
                // file.
                if (!reference.Item1)
                {
                    UIState.StatusText = ApplicationResources.ReferenceFileNotFoundText;
                    return;
                }

                // The directories and file settings are stored only after the reference is found.
                // A failed load therefore leaves the earlier file as the source that Recalculate
                // uses.
                IOState.MostRecentLoadedDirectory = Path.GetDirectoryName(fileName);
                IOState.MostRecentLoadedReferenceDirectory = reference.Item2;
                Settings.FilePath = fileName;
                Settings.FileExtension = extension;
                Settings.FileRefPath = reference.Item2;

                // Like the other tasks, this one is returned unstarted and is started here.
                Task<WavefrontDataModel> analysis = GetFileAnalysisTask(fileName, extension, reference.Item2, _CancelSource);
                analysis.Start();
                ShowResults(await analysis, fileName);
            }
            catch (OperationCanceledException)
            {
                UIState.StatusText = ApplicationResources.MeasurementCancelledText;
            }
            catch (Exception e)
            {
                UIState.StatusText = ApplicationResources.MeasurementErrorText;
                MessageReporting.ShowModalMessageBox(e.Message);
            }
            finally
            {
                UIState.RecalculateInProgress = false;
                UIState.RecalcText = AcquireResources.RecalculateText;
                RestartRawFrameThread();
            }
        }

        /// <summary>
        /// Applies the loaded file's data and returns the analysis that starts from it.
        /// </summary>
        private Task<WavefrontDataModel> GetFileAnalysisTask(string fileName, string extension, string refPath, CancellationTokenSource cancelSource)
        {
            // Any extension other than the image and centroid extensions is treated as deviation
            // angles. Both callers pass only the three extensions that LoadFile accepts.
            ApplyOperation applyOperation = extension == FileIOResources.ImageFileExtension ? ApplyOperation.RawFrame
                : extension == FileIOResources.CentroidFileExtension ? ApplyOperation.ApplyCentroids
                : ApplyOperation.ApplyDVA;
            // Called again here because Recalculate reaches this method without passing through
            // LoadFile's stop.
            WavefrontClient.Instance.StopRawFrameThread(true);
            // an image becomes frame 0 of the frames kept, the one the image analysis filters
            if (extension == FileIOResources.ImageFileExtension)
                WavefrontClient.Instance.ClearUnprocessedBuffer();
            // Applies whatever file FileLoad last put into the kernel. Recalculate therefore
            // relies on that file still being the one loaded.
            CommandStatus status = WavefrontClient.Instance.Service.FileApply(applyOperation);
            if (status.Status != StatusCode.Success)
                throw new WavefrontAPIException(status.StatusString);
            // Runs only after a successful apply, and only for images, matching the buffer clear
            // above.
            if (extension == FileIOResources.ImageFileExtension)
                WavefrontClient.Instance.UseNextFrame();
            // Frame averaging comes from the current settings, so a recalculation picks up a
            // changed averaging setting.
            _Process.SetFrameAveraging(Settings);

            // Frame index 0 is the image applied after the clear above.
            if (extension == FileIOResources.ImageFileExtension)
                return _Process.AnalyzeImageFileTask(fileName, refPath, Settings, UIState, 0, cancelSource);
            if (extension == FileIOResources.CentroidFileExtension)
                return _Process.AnalyzeCentroidFileTask(fileName, refPath, Settings, UIState, cancelSource);
            return _Process.AnalyzeDVAFileTask(fileName, refPath, Settings, UIState, cancelSource);
        }

        /// <summary>
        /// Makes a finished measurement the current one and draws it.
        /// </summary>
        private void ShowResults(WavefrontDataModel data, string analyzedFileName)
        {
            // the analysis steps return no data when they stop on a cancel
            if (data == null)
                throw new OperationCanceledException();

            // A null file name marks acquired data. Any other value marks data analysed from that
            // file.
            data.AnalyzedFromFile = analyzedFileName != null;
            data.AnalyzedFileName = analyzedFileName;
            // CurrentData is set before the graphs are built because every builder below reads it.
            CurrentData = data;

            GraphData.CreateIrradianceGraphData(CurrentData);
            GraphData.CreateZonalGraphData(CurrentData);
            GraphData.CreateDeviationData(CurrentData, UIState.ScaleFactor);
            // The modal graph uses the static builder so other code can draw the same picture from
            // any data model.
            CreateModalGraphData(GraphData, CurrentData);

            UIState.MinValue = CurrentData.MinPixel;
            UIState.MaxValue = CurrentData.MaxPixel;
            UIState.AvgValue = CurrentData.AvgPixel;
            // The first result enables recalculation.
            UIState.RecalcDisabled = false;
        }

        /// <summary>
        /// Draws the modal wavefront R * sum c_j Z_j((x - xc) / R, (y - yc) / R) at each active lenslet
        /// inside the analysis circle (image space, metres), and its peak to valley in microns.
        /// </summary>
        public static void CreateModalGraphData(GraphDataModel graphData, WavefrontDataModel currentData)
        {
            // A 1×1 zero grid with axes from 0 to 1 and no peak to valley stands in when there are
            // no coefficients, no circle, or a radius of zero or less. This also keeps the
            // division by the radius below from seeing zero.
            ModalCircle circle = currentData.AnalysisCircle;
            if (currentData.Coefficients == null || circle == null || circle.Radius <= 0)
            {
                graphData.ModalWavefront = new GraphData(new[,] { { 0.0 } }, 0.0, 1.0, 0.0, 1.0);
                graphData.ModalPeakToValley = null;
                return;
            }

            var locations = new List<Tuple<bool, ImageSpace>>();
            // Pairs each reference position with the Active flag at the same index. AOICollection
            // must hold at least ReferenceImageSpace.Count entries, or the indexer throws.
            for (int i = 0; i < currentData.ReferenceImageSpace.Count; i++)
                locations.Add(new Tuple<bool, ImageSpace>(currentData.AOICollection[i].Active, currentData.ReferenceImageSpace[i]));

            // A missing modal order is passed as 0.
            var packet = new ZernThreadPacket(currentData.Coefficients.ToList(), locations, currentData.ModalOrder ?? 0,
                circle.Radius, circle.CenterX, circle.CenterY);
            foreach (Tuple<bool, ImageSpace> location in packet.Locations)
            {
                // Maps each position onto the unit circle. With the circle centred at (0, 0) and R
                // = 2e-3, a lenslet at (1e-3, 0) gives x = 0.5, and 0.25 ≤ 1, so it is drawn. A
                // lenslet at (3e-3, 0) gives x = 1.5, and 2.25 > 1, so it becomes NaN.
                double x = (location.Item2.CenterX - packet.ZernikeXCenter) / packet.ZernikeRadius;
                double y = (location.Item2.CenterY - packet.ZernikeYCenter) / packet.ZernikeRadius;
                if (!location.Item1 || x * x + y * y > 1.0)
                {
                    // Inactive or outside lenslets still add one entry, so Sums stays aligned with
                    // Locations by index.
                    packet.Sums.Add(double.NaN);
                    continue;
                }

                double sum = 0.0;
                // Coefficient j multiplies polynomial j, so coefficient order must match the order
                // that CalculateZernikePolynomial numbers its terms.
                for (int j = 0; j < packet.Coefficients.Count; j++)
                    sum += packet.Coefficients[j] * Formulas.CalculateZernikePolynomial(j, x, y);
                packet.Sums.Add(packet.ZernikeRadius * sum);
            }

            // These seeds hold only while no height is found. If every height is NaN, minZ stays
            // above maxZ and the peak to valley below becomes null.
            double minZ = double.MaxValue;
            double maxZ = double.MinValue;
            var height = new double[currentData.NumLensletsX, currentData.NumLensletsY];
            for (int j = 0; j < currentData.NumLensletsY; j++)
            {
                for (int i = 0; i < currentData.NumLensletsX; i++)
                {
                    // Row-major index: with NumLensletsX = 4, column i = 2 in row j = 1 reads
                    // entry 6. Cells beyond the end of Sums become NaN.
                    int index = (int)(j * currentData.NumLensletsX + i);
                    height[i, j] = index < packet.Sums.Count ? packet.Sums[index] : double.NaN;
                    if (!double.IsNaN(height[i, j]))
                    {
                        minZ = Math.Min(minZ, height[i, j]);
                        maxZ = Math.Max(maxZ, height[i, j]);
                    }
                }
            }

            // The axes are centred on zero and rounded to two decimals. For example, a width of
            // 7.3 gives −3.65 to 3.65.
            double minX = Math.Round(-currentData.ImageSpaceWidth / 2.0, 2);
            double maxX = Math.Round(currentData.ImageSpaceWidth / 2.0, 2);
            double minY = Math.Round(-currentData.ImageSpaceHeight / 2.0, 2);
            double maxY = Math.Round(currentData.ImageSpaceHeight / 2.0, 2);
            graphData.ModalWavefront = new GraphData(height, minX, maxX, minY, maxY);
            // Only the range of the drawn heights counts, converted to microns and rounded to
            // three decimals. A grid with no valid height gives null.
            graphData.ModalPeakToValley = maxZ >= minZ ? (double?)Math.Round(Formulas.MetersToMicrons(maxZ - minZ), 3) : null;
        }

        /// <summary>
        /// The measurement tasks stop the live camera frames; start them again afterwards.
        /// </summary>
        private void RestartRawFrameThread()
        {
            // A measurement's finally block can run after ExitCommand has stopped the frames. This
            // check keeps them from starting again during shutdown.
            if (_Exiting) return;
            try
            {
                // Reads the camera plugin, format and integration time at the time of the call, so
                // setting changes made during a run take effect on restart.
                WavefrontClient.Instance.StartRawFrameThread(Settings.CameraPlugin, Settings.CameraFormat, Settings.IntegrationTime);
            }
            catch (WavefrontAPIException)
            {
                // A failed restart is reported only in the status text, with no message box.
                UIState.StatusText = ApplicationResources.FrameThreadStartError;
            }
        }

        #endregion
    }
}
