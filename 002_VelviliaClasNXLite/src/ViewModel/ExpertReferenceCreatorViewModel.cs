/*
 * Drives a wavefront-sensor reference workflow against the WaveFrontAPI backend and mirrors its
 * progress into an ExpertReferenceCreatorModel for display. The user first loads a factory
 * reference file, which applies it and its sensor configuration and keeps that sensor's lenslet
 * geometry. Creating a reference then runs on a worker task: it acquires a frame, installs a
 * sensor with the factory geometry and the model's magnification, runs the windows, centroids,
 * adjust and create steps, and computes display outputs and a peak-to-valley figure. Each
 * asynchronous backend call sets the shared _Waiting flag and polls until a subscribed Finished
 * event clears it and stores the status in _APIStatus. The result can then be saved, and Cleanup
 * offers to save before teardown.
 */
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.Models;
using Velvilia.WavefrontToolkit.Utility;
using WFAPI = Velvilia.WaveFrontAPI;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Velvilia.ClasNXLite.ViewModel
{
    public class ExpertReferenceCreatorViewModel : NotificationObject
    {
        /// <summary>
        /// Set true just before each asynchronous backend call; the matching Finished event handler
        /// clears it, which releases WaitForAPIOperationComplete.
        /// </summary>
        private bool _Waiting;
        /// <summary>
        /// Status delivered by the most recent Finished event, read right after each wait.
        /// </summary>
        private WFAPI.CommandStatus _APIStatus;
        /// <summary>
        /// Camera exposure read in Setup and reapplied before a new reference is built.
        /// </summary>
        private double _ExposureTime;
        private WFAPI.WaveFrontAPI _WFAPI;
        /// <summary>
        /// True while the creation task runs; the create button cancels instead of starting when
        /// this is set, and Cleanup blocks on it.
        /// </summary>
        private bool _Creating;
        /// <summary>
        /// Guards SaveReference and LoadFactoryReference against being entered while one of them is
        /// already working.
        /// </summary>
        private bool _CurrentlyDoingIO;
        /// <summary>
        /// Set when a created reference has not yet been saved; Cleanup prompts on it and a
        /// successful save clears it.
        /// </summary>
        private bool _ReferenceWaitingToBeSaved;
        /// <summary>
        /// Sensor read back after loading the factory reference; CreateReferenceTask copies its
        /// focal length and lenslet geometry, so a factory reference must be loaded before
        /// creating.
        /// </summary>
        private WFAPI.WavefrontSensor _FactoryWFS;
        /// <summary>
        /// Result of the last reference-creation event, used by GenerateOutputs for average lenslet
        /// size.
        /// </summary>
        private WFAPI.ReferenceCreationStepResult _RefCreationResult;
        /// <summary>
        /// Replaced at the start of each creation run so a cancel from an earlier run does not mark
        /// the new task as canceled.
        /// </summary>
        private CancellationTokenSource _CreationCancelToken;
        /// <summary>
        /// Set only after a successful save, together with NewReferenceFilePath.
        /// </summary>
        public bool NewReferenceReady { get; set; }
        public string NewReferenceFilePath { get; set; }

        public ExpertReferenceCreatorViewModel(WFAPI.WaveFrontAPI wfapi)
        {
            // The model must exist before Setup runs, because Setup writes thresholds and the
            // status string into it.
            this.ExpertRefCreationModel = new ExpertReferenceCreatorModel();
            this._WFAPI = wfapi;
            Setup();
            this.NewReferenceReady = false;
            this._CreationCancelToken = new CancellationTokenSource();
        }

        private ExpertReferenceCreatorModel _ExpertRefCreationModel;
        public ExpertReferenceCreatorModel ExpertRefCreationModel
        {
            get { return this._ExpertRefCreationModel; }
            set { this.NotifyIfModified(ref this._ExpertRefCreationModel, value); }
        }

        private System.Windows.Input.ICommand _LoadFactoryReferenceCommand;
        /// <summary>
        /// Command to load a file as the factory reference.
        /// </summary>
        public System.Windows.Input.ICommand LoadFactoryReferenceCommand
        {
            get
            {
                if (this._LoadFactoryReferenceCommand == null)
                {
                    // Created lazily once; later reads return the same command instance.
                    this._LoadFactoryReferenceCommand = new DelegateCommand()
                    {
                        // An action that executes whenever the load factory reference button is clicked.
                        CommandAction = x =>
                        {
                            this.LoadFactoryReference();
                        }
                    };
                }
                return this._LoadFactoryReferenceCommand;
            }
        }

        private System.Windows.Input.ICommand _SaveReferenceCommand;
        public System.Windows.Input.ICommand SaveReferenceCommand
        {
            get
            {
                return this._SaveReferenceCommand
                             ?? (this._SaveReferenceCommand = new DelegateCommand()
                             {
                                 CommandAction = x =>
                                 {
                                     this.SaveReference();
                                 }
                             });
            }
        }

        private System.Windows.Input.ICommand _CreateReferenceCommand;
        public System.Windows.Input.ICommand CreateReferenceCommand
        {
            get
            {
                return this._CreateReferenceCommand
                             ?? (this._CreateReferenceCommand = new DelegateCommand()
                             {
                                 CommandAction = x =>
                                 {
                                     // The same button toggles: while a run is active, a click
                                     // requests cancellation of the current token rather than
                                     // starting another run.
                                     if (this._Creating)
                                     {
                                         this._CreationCancelToken.Cancel();
                                         return;
                                     }

                                     // The task is created cold, so it is started explicitly and
                                     // the continuation is attached to it.
                                     var task = this.CreateReferenceTask();
                                     task.Start();
                                     // The continuation runs whatever the outcome and restores the
                                     // button and event subscriptions; on a normal finish,
                                     // including an early return after a failed API check, the
                                     // status string stays as CheckAPISuccessful last set it.
                                     task.ContinueWith(t =>
                                         {
                                             // A ThrowIfCancellationRequested on the task's own
                                             // token leaves the task in the Canceled state rather
                                             // than Faulted.
                                             if (t.Status == TaskStatus.Canceled)
                                             {
                                                 this.ExpertRefCreationModel.StatusString = 
                                                     ExpertReferenceFileCreatorResources.ReferenceCreationCanceledText;
                                                 this.ExpertRefCreationModel.CurrentStep = 
                                                     ExpertReferenceFileCreatorResources.ReadyText;
                                             }
                                             else if (t.IsFaulted)
                                             {
                                                 // A faulted task wraps the thrown exception in an
                                                 // AggregateException, so the inner exception carries
                                                 // the message to show.
                                                 this.ExpertRefCreationModel.StatusString = t.Exception.InnerException.Message;
                                                 this.ExpertRefCreationModel.CurrentStep = 
                                                     ExpertReferenceFileCreatorResources.ReadyText;
                                             }

                                             // Handlers are removed here so the backend events
                                             // only drive the polling flag during a creation run.
                                             this.UnsubscribeAPIEvents();
                                             this.ExpertRefCreationModel.CreateReferenceButtonText = 
                                                 ExpertReferenceFileCreatorResources.CreateReferenceLabel;
                                             this.ExpertRefCreationModel.CreateReferenceReady = true;
                                             this._Creating = false;
                                         });
                                 }
                             });
            }
        }

        /// <summary>
        /// Lets the user pick a file and asks the backend to save its current reference there; only
        /// a successful save marks a new reference as ready and clears the unsaved flag.
        /// </summary>
        private void SaveReference()
        {
            if (this._CurrentlyDoingIO)
            {
                return;
            }

            this._CurrentlyDoingIO = true;

            var dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = ExpertReferenceFileCreatorResources.SaveText;
            dlg.Filter = ExpertReferenceFileCreatorResources.SaveFilter;
            // ShowDialog returns a nullable bool; Value is true only when the user confirmed a
            // file name.
            if (dlg.ShowDialog().Value)
            {
                var saveStatus = this._WFAPI.FileSave(WFAPI.SaveOperation.Reference, dlg.FileName);
                if (this.CheckAPISuccessful(saveStatus))
                {
                    this.NewReferenceReady = true;
                    this.NewReferenceFilePath = dlg.FileName;
                    this._ReferenceWaitingToBeSaved = false;
                }
            }

            dlg = null;
            this._CurrentlyDoingIO = false;
        }

        /// <summary>
        /// Shows the open dialog on the calling thread, then runs the backend load on a thread-pool
        /// task so the UI is not blocked during file and API work.
        /// </summary>
        private async void LoadFactoryReference()
        {
            if (this._CurrentlyDoingIO)
            { return; }

            // The file dialog needs the UI thread; only the file and API work runs in the task.
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = ExpertReferenceFileCreatorResources.OpenDialogText;
            dlg.Filter = ExpertReferenceFileCreatorResources.OpenDialogFilter;
            dlg.DereferenceLinks = true;
            bool fileChosen = dlg.ShowDialog().Value;

            await Task.Run(() =>
                {

                    // The model's drawn reference and the unsaved flag are reset before loading,
                    // so an older created reference no longer counts as pending.
                    this._CurrentlyDoingIO = true;
                    this.ExpertRefCreationModel.DrawableReference = null;
                    this._ReferenceWaitingToBeSaved = false;
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.LoadingReferenceText;

                    if (fileChosen)
                    {
                        // An empty file name ends the load without touching the factory-loaded
                        // flag.
                        if (dlg.FileName == string.Empty)
                        {
                            this._CurrentlyDoingIO = false;
                            return;
                        }

                        // Load the factory reference from the file.
                        var returnStatus = this._WFAPI.FileLoad(WFAPI.LoadOperation.Reference, dlg.FileName);
                        // Each backend step that fails marks the factory reference as not loaded
                        // and releases the IO guard before returning, leaving the status string
                        // set to the backend error.
                        if (!this.CheckAPISuccessful(returnStatus))
                        {
                            this.ExpertRefCreationModel.FactoryReferenceLoaded = false;
                            this._CurrentlyDoingIO = false;
                            return;
                        }

                        // Apply the factory reference to the backend.
                        returnStatus = this._WFAPI.FileApply(WFAPI.ApplyOperation.Reference);
                        if (!this.CheckAPISuccessful(returnStatus))
                        {
                            this.ExpertRefCreationModel.FactoryReferenceLoaded = false;
                            this._CurrentlyDoingIO = false;
                            return;
                        }

                        // Apply the factory reference's WFS configuration to the backend.
                        returnStatus = this._WFAPI.FileApply(WFAPI.ApplyOperation.ConfigWavefrontSensor);
                        if (!this.CheckAPISuccessful(returnStatus))
                        {
                            this.ExpertRefCreationModel.FactoryReferenceLoaded = false;
                            this._CurrentlyDoingIO = false;
                            return;
                        }

                        // Store the WFS so we can use its specifications to create a new reference with a different magnification.
                        var wfs = this._WFAPI.GetWavefrontSensor();
                        if (!this.CheckAPISuccessful(wfs.Item1))
                        {
                            this.ExpertRefCreationModel.FactoryReferenceLoaded = false;
                            this._CurrentlyDoingIO = false;
                            return;
                        }
                        // Kept for CreateReferenceTask, which reads its focal length and lenslet
                        // sizes and counts.
                        this._FactoryWFS = wfs.Item2;
                        this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.ReadyText;
                        // Creation becomes available once the load, both applies and the sensor
                        // read have succeeded.
                        this.ExpertRefCreationModel.CreateReferenceReady = true;

                        // Display that everything was successful and let the user know they can create their own reference if they want to.
                        this.ExpertRefCreationModel.FactoryReferenceLoaded = true;
                    }
                    this._CurrentlyDoingIO = false;
                });
        }

        /// <summary>
        /// Builds the cold creation task bound to a fresh cancellation token; the caller starts it
        /// and handles its completion.
        /// </summary>
        private Task CreateReferenceTask()
        {
            this._CreationCancelToken = new CancellationTokenSource();
            return new Task(() =>
                {
                    // Lenslet counts and peak-to-valley are zeroed first, so a run that stops
                    // early shows zeros rather than values from a previous run.
                    this.ClearOldState();
                    // Events must be subscribed before the first backend call, otherwise no
                    // handler would clear _Waiting and the wait would never end.
                    this.SubscribeAPIEvents();
                    this._Creating = true;
                    this._ReferenceWaitingToBeSaved = false;

                    this.ExpertRefCreationModel.CreateReferenceButtonText = ExpertReferenceFileCreatorResources.CancelCreateReferenceText;
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.TestingCameraText;

                    WFAPI.CommandStatus returnStatus;
                    WFAPI.CommandStatus adjustRefReturnStatus;
                    // Cancellation is checked between steps only; a backend step already in
                    // progress runs to its end before the request takes effect.
                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();

                    // First we acquire a frame.
                    this._Waiting = true;
                    returnStatus = this._WFAPI.Acquire(1);
                    // The first check covers the immediate command status, the second the status
                    // the Finished event delivered.
                    if (!this.CheckAPISuccessful(returnStatus)) { return; }
                    this.WaitForAPIOperationComplete();
                    if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

                    // Next we adjust it to generate a reference with the new magnification.
                    var tempWFS = new WFAPI.WavefrontSensor();
                    tempWFS.FocalLength = this._FactoryWFS.FocalLength;
                    tempWFS.LensletSizeX = this._FactoryWFS.LensletSizeX;
                    tempWFS.LensletSizeY = this._FactoryWFS.LensletSizeY;
                    tempWFS.NumLensletsX = this._FactoryWFS.NumLensletsX;
                    tempWFS.NumLensletsY = this._FactoryWFS.NumLensletsY;
                    tempWFS.PhysMag = this.ExpertRefCreationModel.Mag;
                    adjustRefReturnStatus = this._WFAPI.SetWavefrontSensor(tempWFS);
                    if (!this.CheckAPISuccessful(adjustRefReturnStatus)) { return; }

                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();
                    this.ExpertRefCreationModel.CreateReferenceReady = false;
                    // Restores the exposure captured in Setup.
                    adjustRefReturnStatus = this._WFAPI.SetCamExposure(this._ExposureTime);
                    if (!this.CheckAPISuccessful(adjustRefReturnStatus)) { return; }

                    // Pauses 150 ms after the exposure change before the reference steps begin.
                    System.Threading.Thread.Sleep(150);

                    //Now we do the actual creation of the reference.
                    this.ExpertRefCreationModel.DrawableReference = null;
                    this.ExpertRefCreationModel.ReferenceReadyToSave = false;
                    // Selects the percent or absolute threshold plugin; a failure there ends the
                    // run with the backend error in the status string.
                    if (!this.PrepareBackendToCreateReference()) { return; }
                    // One settings object is built from the model and passed unchanged to the
                    // windows, centroids and adjust steps.
                    var tempSettings = GenerateReferenceSettings();


                    this._Waiting = true;
                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();
                    // Each of the four creation steps follows the same pattern: raise the flag,
                    // check cancellation, issue the call, show the step name, wait, then check the
                    // event status.
                    this._WFAPI.CreateReferenceWindows(tempSettings);
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.CreatingWindowStep;
                    
                    this.WaitForAPIOperationComplete();
                    if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

                    this._Waiting = true;
                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();
                    this._WFAPI.CreateReferenceCentroids(tempSettings);
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.CreatingCentroidsStep;
                    this.WaitForAPIOperationComplete();
                    if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

                    this._Waiting = true;
                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();
                    this._WFAPI.AdjustReference(tempSettings);
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.AdjustingReferenceStep;
                    this.WaitForAPIOperationComplete();
                    if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

                    this._Waiting = true;
                    this._CreationCancelToken.Token.ThrowIfCancellationRequested();
                    this._WFAPI.CreateReference();
                    // Shows the step text after issuing CreateReference, as the steps above do.
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.CreatingCentroidsStep;
                    this.WaitForAPIOperationComplete();
                    if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

                    // The new reference and current camera configuration are read back together to
                    // build the drawable view.
                    var tempReference = this._WFAPI.GetReference();
                    if(!this.CheckAPISuccessful(tempReference.Item1)){ return; }
                    var tempCameraConfig = this._WFAPI.GetCamConfig();
                    if(!this.CheckAPISuccessful(tempCameraConfig.Item1)) { return; }
                    this.ExpertRefCreationModel.DrawableReference = new ReferenceFileCreationWizard.HelperObjects.DrawableReference(tempReference.Item2, tempCameraConfig.Item2);
                    
                    // Lenslet counts are read back from the backend rather than the copied sensor,
                    // so the model shows what the backend actually used.
                    var checkWFS = this._WFAPI.GetWavefrontSensor();
                    if (!this.CheckAPISuccessful(checkWFS.Item1)) { return; }
                    this.ExpertRefCreationModel.NumLensletsX = checkWFS.Item2.NumLensletsX;
                    this.ExpertRefCreationModel.NumLensletsY = checkWFS.Item2.NumLensletsY;


                    // GenerateOutputs needs DrawableReference set above and _RefCreationResult
                    // from the last creation event.
                    this.GenerateOutputs();
                    this.CalculatePeakToValley();

                    // Indicate to the User that everything is successful and that they can save this reference.
                    this._ReferenceWaitingToBeSaved = true;
                    this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.SuccessText;
                    this.ExpertRefCreationModel.ReferenceReadyToSave = true;
                },
                this._CreationCancelToken.Token);
        }

        /// <summary>
        /// Derives display values from the created reference: the top-left corner of the first AOI
        /// and the average lenslet size from the last creation result.
        /// </summary>
        private void GenerateOutputs()
        {
            var firstAOI = this.ExpertRefCreationModel.DrawableReference.Reference.AOICollection[0];
            uint firstX;
            uint firstY;
            // Coordinates are unsigned, so the subtraction is clamped at zero instead of wrapping:
            // center 40 with half-width 10 gives 30, while center 5 with half-width 8 gives 0.
            if (firstAOI.CenterX > firstAOI.HalfWidthX)
                firstX = firstAOI.CenterX - firstAOI.HalfWidthX;
            else
                firstX = 0;

            if (firstAOI.CenterY > firstAOI.HalfWidthY)
                firstY = firstAOI.CenterY - firstAOI.HalfWidthY;
            else
                firstY = 0;

            string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
            // The two coordinates are joined with the culture's number group separator, so with a
            // comma separator a corner at 30 and 12 shows as "30,12".
            this.ExpertRefCreationModel.FirstAOIOffset = firstX + sep + firstY;
            this.ExpertRefCreationModel.AVGAOIHeight = this._RefCreationResult.ReferenceInfo.AvgLensletHeight;
            this.ExpertRefCreationModel.AVGAOIWidth = this._RefCreationResult.ReferenceInfo.AvgLensletWidth;
        }

        private void ClearOldState()
        {
            // The chained assignment sets all three model values to zero.
            this.ExpertRefCreationModel.NumLensletsX =
                this.ExpertRefCreationModel.NumLensletsY =
                this.ExpertRefCreationModel.PeakToValley = 0;
        }

        /// <summary>
        /// Measures the new reference by running one frame through the full pipeline: clear frames,
        /// acquire, use that frame, filter noise, centroids, deviation angles, zonal wavefront,
        /// then fetch the measurement whose event handler computes the peak-to-valley value.
        /// </summary>
        private void CalculatePeakToValley()
        {
            this.ExpertRefCreationModel.CurrentStep = ExpertReferenceFileCreatorResources.CalculatingPeakToValleyStep;
            // Any failed step returns early, leaving peak-to-valley at the zero set by
            // ClearOldState and the status string set to that step's error.
            var status = this._WFAPI.ClearAllFrames();
            if (!this.CheckAPISuccessful(status)) { return; }
            this._Waiting = true;
            this._WFAPI.Acquire(1);
            this.WaitForAPIOperationComplete();
            if (!this.CheckAPISuccessful(this._APIStatus)) { return; }
            // Selects the frame just acquired as the input for the processing steps that follow.
            this._WFAPI.UseNextFrame();

            this._Waiting = true;
            // The noise filter uses the same window threshold value that GenerateReferenceSettings
            // passes as minimum irradiance.
            this._WFAPI.FilterNoise((uint)this.ExpertRefCreationModel.WindowThreshold);
            this.WaitForAPIOperationComplete();
            if (!this.CheckAPISuccessful(this._APIStatus)) { return; }
            this._Waiting = true;
            this._WFAPI.ComputeCentroids(12.5);
            this.WaitForAPIOperationComplete();
            if (!this.CheckAPISuccessful(this._APIStatus)) { return; }
            this._Waiting = true;
            this._WFAPI.ComputeDeviationAngles();
            this.WaitForAPIOperationComplete();
            if (!this.CheckAPISuccessful(this._APIStatus)) { return; }
            this._Waiting = true;
            this._WFAPI.ComputeZonalWavefront();
            this.WaitForAPIOperationComplete();
            if (!this.CheckAPISuccessful(this._APIStatus)) { return; }

            this._Waiting = true;
            this._WFAPI.GetCurrentMeasurement();
            this.WaitForAPIOperationComplete();
            // Its result is ignored because this is the last step; it only updates the status
            // string.
            this.CheckAPISuccessful(this._APIStatus);
        }

        /// <summary>
        /// Chooses the reference plugin by the model's threshold mode and clears stored frames;
        /// returns false only when setting the plugin fails.
        /// </summary>
        private bool PrepareBackendToCreateReference()
        {
            if (this.ExpertRefCreationModel.IsPercentCentroidThreshold)
            {
                var returnStatus = _WFAPI.SetReferencePlugin(ExpertReferenceFileCreatorResources.PercentThresholdReferencePlugin);
                if (!this.CheckAPISuccessful(returnStatus)) { return false; }
            }
            else
            {
                var returnStatus = _WFAPI.SetReferencePlugin(ExpertReferenceFileCreatorResources.AbsoluteThresholdReferencePlugin);
                if (!this.CheckAPISuccessful(returnStatus)) { return false; }
            }

            this._WFAPI.ClearAllFrames();
            return true;
        }

        /// <summary>
        /// Busy-waits in 5 ms sleeps until an event handler clears _Waiting, so it blocks the
        /// calling thread and must only run off the UI thread with events subscribed.
        /// </summary>
        private void WaitForAPIOperationComplete()
        {
            while (this._Waiting)
            { Thread.Sleep(5); }
        }

        /// <summary>
        /// Copies the model's tuning values into a new settings object; MinIrradiance is taken from
        /// WindowThreshold.
        /// </summary>
        private WFAPI.ReferenceSettings GenerateReferenceSettings()
        {
            return new WFAPI.ReferenceSettings
                {
                    BoxEnergy = this.ExpertRefCreationModel.BoxEnergy,
                    CentroidThreshold = this.ExpertRefCreationModel.CentroidThreshold,
                    MatchLensletsToWindows = this.ExpertRefCreationModel.MatchLensletsToWindows,
                    MinEnergy = this.ExpertRefCreationModel.MinEnergy,
                    MinIrradiance = this.ExpertRefCreationModel.WindowThreshold,
                    NumberOfFrames = this.ExpertRefCreationModel.NumberOfFrames,
                    RecenterAOIs = this.ExpertRefCreationModel.RecenterAOIsOnCentroidLocations,
                    TrimEdgeAOIs = this.ExpertRefCreationModel.TrimEdges
                };
        }

        /// <summary>
        /// Besides returning the outcome, this writes the model's status string every time, so the
        /// last check made decides what the user sees.
        /// </summary>
        private bool CheckAPISuccessful(WFAPI.CommandStatus apiStatus)
        {
            if (apiStatus.Status == WFAPI.StatusCode.Success)
            {
                this.ExpertRefCreationModel.StatusString = ExpertReferenceFileCreatorResources.SuccessText;
                return true;
            }

            this.ExpertRefCreationModel.StatusString = this.BuildErrorString(apiStatus);
            return false;
        }

        private string BuildErrorString(WFAPI.CommandStatus apiStatus)
        {
            if (apiStatus.Status == WFAPI.StatusCode.Success)
                return ExpertReferenceFileCreatorResources.SuccessText;

            // Joins the backend status text, the backend error label, a space, the backend status
            // and a closing period.
            return apiStatus.StatusString + ExpertReferenceFileCreatorResources.BackendErrorCodeText + " " + apiStatus.BackendStatus.ToString() + ".";
        }

        /// <summary>
        /// Handlers are added by method group, so UnsubscribeAPIEvents removes the same delegates;
        /// subscribing twice without removing would run each handler twice.
        /// </summary>
        private void SubscribeAPIEvents()
        {
            this._WFAPI.AcquireFinished += this._WFAPI_AcquireFinished;
            this._WFAPI.ComputeCentroidsFinished += this._WFAPI_ComputeCentroidsFinished;
            this._WFAPI.ComputeDeviationAnglesFinished += this._WFAPI_ComputeDeviationAnglesFinished;
            this._WFAPI.FilterNoiseFinished += this._WFAPI_FilterNoiseFinished;
            this._WFAPI.PluginOperationFinished += this._WFAPI_PluginOperationFinished;
            this._WFAPI.ReferenceCreationOperationFinished += this._WFAPI_ReferenceCreationOperationFinished;
            this._WFAPI.ComputeWavefrontFinished += this._WFAPI_ComputeWavefrontFinished;
            this._WFAPI.GetMeasurementFinished += this._WFAPI_GetMeasurementFinished;
        }

        private void UnsubscribeAPIEvents()
        {
            this._WFAPI.AcquireFinished -= this._WFAPI_AcquireFinished;
            this._WFAPI.ComputeCentroidsFinished -= this._WFAPI_ComputeCentroidsFinished;
            this._WFAPI.ComputeDeviationAnglesFinished -= this._WFAPI_ComputeDeviationAnglesFinished;
            this._WFAPI.FilterNoiseFinished -= this._WFAPI_FilterNoiseFinished;
            this._WFAPI.PluginOperationFinished -= this._WFAPI_PluginOperationFinished;
            this._WFAPI.ReferenceCreationOperationFinished -= this._WFAPI_ReferenceCreationOperationFinished;
            this._WFAPI.ComputeWavefrontFinished -= this._WFAPI_ComputeWavefrontFinished;
            this._WFAPI.GetMeasurementFinished -= this._WFAPI_GetMeasurementFinished;
        }

        /// <summary>
        /// Sets the backend processing plugins used by the peak-to-valley pipeline, then seeds
        /// thresholds from the camera bit depth.
        /// </summary>
        private void Setup()
        {
            this._WFAPI.SetZonalWavefrontPlugin(ExpertReferenceFileCreatorResources.ZonalPlugin);
            this._WFAPI.SetDeviationAnglePlugin(ExpertReferenceFileCreatorResources.DeviationAnglePlugin);
            this._WFAPI.SetNoiseFilterPlugin(ExpertReferenceFileCreatorResources.NoiseFilterPlugin);
            this._WFAPI.SetCentroidPlugin(ExpertReferenceFileCreatorResources.PercentThresholdCentroidPlugin);

            // Get the camera exposure time.
            var camConfig = this._WFAPI.GetCamConfig();
            if (CheckAPISuccessful(camConfig.Item1))
            {
                this._ExposureTime = camConfig.Item2.Exposure;
                // Thresholds scale with the camera's full range: at 12 bits, 2^12 = 4096, so the
                // window threshold becomes 819 after truncating 819.2, and both energies become
                // 1024.
                this.ExpertRefCreationModel.WindowThreshold = (int)(Math.Pow(2, camConfig.Item2.BitDepth) * .2);
                this.ExpertRefCreationModel.MinEnergy = (int)(Math.Pow(2, camConfig.Item2.BitDepth) * .25);
                this.ExpertRefCreationModel.BoxEnergy = (int)(Math.Pow(2, camConfig.Item2.BitDepth) * .25);
            }
        }

        /// <summary>
        /// Returns true when nothing is left unsaved or the user chose No, and false on Cancel or
        /// when a dialog is dismissed; it first blocks in 20 ms sleeps until any running creation
        /// ends.
        /// </summary>
        public bool Cleanup()
        {
            // If we're creating a reference... we can't exit... just let it finish before we cleanup or even ask them.
            while (this._Creating)
            { System.Threading.Thread.Sleep(20); }

            if (this._ReferenceWaitingToBeSaved)
            {
                var decision = System.Windows.MessageBox.Show("You have an unsaved reference.  Do you want to save it?", "CLAS-NX", System.Windows.MessageBoxButton.YesNoCancel);
                if (decision == System.Windows.MessageBoxResult.Yes)
                {
                    this.SaveReference();
                    // If the save succeeded the unsaved flag is now false and this returns true;
                    // otherwise the whole check runs again and the user is asked once more.
                    return this._ReferenceWaitingToBeSaved == false || this.Cleanup();
                }
                else if (decision == System.Windows.MessageBoxResult.No)
                    return true;

                return false;
            }

            return true;
        }

        #region WFAPI Events

        /// <summary>
        /// Every handler below follows one order: store the status first and clear _Waiting last,
        /// so the thread waiting in WaitForAPIOperationComplete reads the new status when it wakes.
        /// </summary>
        private void _WFAPI_ComputeWavefrontFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_ReferenceCreationOperationFinished(object sender, WFAPI.ReferenceCreationEventArgs e)
        {
            // The creation result is also kept, so GenerateOutputs sees the result of the last
            // creation step.
            this._RefCreationResult = e.Result;
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_PluginOperationFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_FilterNoiseFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_ComputeDeviationAnglesFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_ComputeCentroidsFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_AcquireFinished(object sender, WFAPI.APIStatusEventArgs e)
        {
            this._APIStatus = e.Status;
            this._Waiting = false;
        }

        private void _WFAPI_GetMeasurementFinished(object sender, WFAPI.MeasurementEventArgs e)
        {
            this._APIStatus = e.Status;
            // Peak-to-valley is the zonal map's maximum minus its minimum, passed through
            // Formulas.MetersToMicrons and rounded to three decimals; it is stored before _Waiting
            // is cleared so the waiting thread sees it.
            this.ExpertRefCreationModel.PeakToValley = Math.Round(Formulas.MetersToMicrons(e.Result.ZonalWavefront.ZonalMap.Max() - e.Result.ZonalWavefront.ZonalMap.Min()), 3);
            this._Waiting = false;
        }
        #endregion // WFAPI Events
    }
}
