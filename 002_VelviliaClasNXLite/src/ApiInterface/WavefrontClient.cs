/*
 * The program's one connection to the kernel: a synchronous face over the WaveFrontAPI. Each command selects its
 * plugin, starts the API command, waits for its completion event and throws WavefrontAPIException when it fails.
 * The values the 100 ms timers ask for (raw frame, measurement, sensor) come from a cache and never block or throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Velvilia.ClasNXLite.Resources;
using Velvilia.WaveFrontAPI;
using Velvilia.WaveFrontAPI.Enums;

namespace Velvilia.ClasNXLite.ApiInterface
{
    /// <summary>
    /// Only one instance exists, and it is reached through Instance. Commands that change kernel
    /// state hold _CommandLock for their whole sequence, while the sensor and measurement getters
    /// only try the lock and otherwise return the value cached by the last successful read.
    /// </summary>
    public class WavefrontClient
    {
        /// <summary>
        /// Run waits this long (30 s) for a completion event. When the time passes, Run reports
        /// StatusCode.Timeout, which Check does not treat as WouldBlock, so the exception carries
        /// the ServiceError text rather than TimeoutError.
        /// </summary>
        private const int CommandTimeoutMilliseconds = 30000;
        /// <summary>
        /// The live-view loop sleeps this long after releasing the lock, which gives a waiting
        /// command a window to take the lock between two frames.
        /// </summary>
        private const int RawFrameIntervalMilliseconds = 100;

        /// <summary>
        /// A Lazy&lt;T&gt; built from a factory alone is thread-safe, so concurrent first reads of
        /// Instance still build exactly one client and one kernel.
        /// </summary>
        private static readonly Lazy<WavefrontClient> _Instance = new Lazy<WavefrontClient>(() => new WavefrontClient());

        // One synchronous command at a time: the live-view loop and a measurement take turns.
        private readonly object _CommandLock = new object();

        /// <summary>
        /// Plugin and format last set successfully. SelectCamera compares against them to skip
        /// repeating the API call, and SetCameraPlugin nulls the format so the next selection sets
        /// it again.
        /// </summary>
        private string _CameraPlugin;
        private string _CameraFormat;
        /// <summary>
        /// Reference last loaded and applied. LoadReference returns early for the same path, so a
        /// changed file under that path is reloaded only after ForgetReference clears this field.
        /// </summary>
        private string _ReferencePath;
        /// <summary>
        /// Reference that LoadReferenceForFile has loaded but not yet applied; null means
        /// ApplyReferenceForFile has nothing to do.
        /// </summary>
        private string _ReferencePathForFile;
        private Thread _RawFrameThread;
        private CancellationTokenSource _RawFrameStop;
        /// <summary>
        /// Written by the live-view thread under the lock and read by GetCurrentRawFrame without
        /// it; it stays null until the first frame arrives.
        /// </summary>
        private Frame _CurrentRawFrame;
        /// <summary>
        /// These start as empty objects so the cache getters return a non-null value even before
        /// any kernel read succeeds.
        /// </summary>
        private WavefrontData _CurrentMeasurement = new WavefrontData();
        private WavefrontSensor _WavefrontSensor = new WavefrontSensor();

        private WavefrontClient()
        {
            Service = new Velvilia.WaveFrontAPI.WaveFrontAPI(new Velvilia.WaveFrontKernel.WaveFrontKernel());
        }

        public static WavefrontClient Instance
        {
            get { return _Instance.Value; }
        }

        public Velvilia.WaveFrontAPI.WaveFrontAPI Service { get; private set; }

        /// <summary>
        /// True when no kernel can be reached. The kernel here runs in process, so it always can.
        /// </summary>
        public bool UseFakeService
        {
            get { return false; }
        }

        #region Reference

        public void LoadReference(string referencePath)
        {
            // A null, empty or unchanged path returns without touching the kernel or the lock.
            if (string.IsNullOrEmpty(referencePath) || referencePath == _ReferencePath)
                return;
            lock (_CommandLock)
            {
                // Order is load, apply, then apply the sensor configuration. If any step throws,
                // _ReferencePath keeps its old value, so calling again with the same path retries
                // the whole sequence.
                Check(Service.FileLoad(LoadOperation.Reference, referencePath));
                Check(Service.FileApply(ApplyOperation.Reference));
                Check(Service.FileApply(ApplyOperation.ConfigWavefrontSensor));
                _ReferencePath = referencePath;
                RefreshWavefrontSensor();
            }
        }

        /// <summary>
        /// Loads the reference that the loaded data file names, from the given folder (or the folder of the given file).
        /// A file that names no reference (measured with the reference in force from the start) keeps the reference in force.
        /// </summary>
        public bool LoadReferenceForFile(string referenceDirOrPath)
        {
            lock (_CommandLock)
            {
                // Item1 is the status and Item2 is the reference name stored with the loaded data
                // file. The pending path is cleared first, so any early return leaves nothing for
                // ApplyReferenceForFile.
                var name = Service.GetFileInfo(InfoOperation.GetAssociatedRefName);
                _ReferencePathForFile = null;
                if (name.Item1.Status == StatusCode.Success && string.IsNullOrEmpty(name.Item2))
                    return true;
                // Success with an empty name has already returned true without loading anything.
                // Here a failed query or an empty folder argument returns false, and neither case
                // throws.
                if (name.Item1.Status != StatusCode.Success || string.IsNullOrEmpty(referenceDirOrPath))
                    return false;
                // Only the file-name part of the stored reference is kept and joined to the
                // folder: a stored name refs/a.ref with folder data gives data/a.ref.
                string folder = Directory.Exists(referenceDirOrPath) ? referenceDirOrPath : Path.GetDirectoryName(referenceDirOrPath);
                string path = Path.Combine(folder, Path.GetFileName(name.Item2));
                // A missing file or a failed load returns false. A successful load is only
                // remembered here and takes effect when ApplyReferenceForFile runs.
                if (!File.Exists(path) || Service.FileLoad(LoadOperation.Reference, path).Status != StatusCode.Success)
                    return false;
                _ReferencePathForFile = path;
                return true;
            }
        }

        public void ApplyReferenceForFile()
        {
            if (_ReferencePathForFile == null)
                return;
            lock (_CommandLock)
            {
                Check(Service.FileApply(ApplyOperation.Reference));
                Check(Service.FileApply(ApplyOperation.ConfigWavefrontSensor));
                // Recorded as the reference in force, so a later LoadReference with this path
                // skips the reload.
                _ReferencePath = _ReferencePathForFile;
                RefreshWavefrontSensor();
            }
        }

        /// <summary>
        /// TryEnter without a timeout: while a command holds the lock, the cached sensor is
        /// returned unrefreshed, so a timer never waits behind a measurement.
        /// </summary>
        public WavefrontSensor GetWavefrontSensor()
        {
            if (Monitor.TryEnter(_CommandLock))
            {
                try { RefreshWavefrontSensor(); }
                finally { Monitor.Exit(_CommandLock); }
            }
            return _WavefrontSensor;
        }

        /// <summary>
        /// Every caller already holds _CommandLock. A failed call or a null result keeps the sensor
        /// cached before.
        /// </summary>
        private void RefreshWavefrontSensor()
        {
            var wfs = Service.GetWavefrontSensor();
            if (wfs.Item1.Status == StatusCode.Success && wfs.Item2 != null)
                _WavefrontSensor = wfs.Item2;
        }

        /// <summary>
        /// Another user of the kernel (the expert reference creator) replaced the reference: the next LoadReference loads its file again.
        /// </summary>
        public void ForgetReference()
        {
            // Takes no lock; it only makes the next LoadReference compare against null, so any
            // non-empty path loads.
            _ReferencePath = null;
        }

        #endregion

        #region Camera

        public List<string> GetCameraPlugins() { return GetPlugins(PluginCategory.Camera); }

        public void SetCameraPlugin(string name)
        {
            lock (_CommandLock)
            {
                // Check throws before the cache changes, so a rejected plugin leaves _CameraPlugin
                // and _CameraFormat as they were.
                Check(Service.SetCameraPlugin(name));
                _CameraPlugin = name;
                _CameraFormat = null;
            }
        }

        public List<string> GetCameraFormats()
        {
            // Unlike GetPlugins, this throws on a failed status and returns the API's list as it
            // comes, without replacing null.
            var formats = Service.GetAvailablePlugins(PluginCategory.CameraFormat);
            Check(formats.Item1);
            return formats.Item2;
        }

        public bool SetCameraFormat(string format)
        {
            lock (_CommandLock)
            {
                // Reports failure as false instead of throwing; the cached format changes only on
                // success.
                if (Service.SetCameraFormat(format).Status != StatusCode.Success)
                    return false;
                _CameraFormat = format;
                return true;
            }
        }

        public CameraProperties GetCameraProperties()
        {
            // The status is ignored, a missing result becomes a default CameraProperties, and no
            // lock is taken.
            return Service.GetCamProperties().Item2 ?? new CameraProperties();
        }

        public void SetIntegrationTime(double integrationTimeMs)
        {
            // Also called before any camera is chosen, when there is nothing to set.
            Service.SetCamExposure(integrationTimeMs);
        }

        public void StartRawFrameThread(string cameraPlugin, string cameraFormat, double integrationTimeMs)
        {
            // Without both a plugin and a format, nothing is selected and no thread starts.
            if (string.IsNullOrEmpty(cameraPlugin) || string.IsNullOrEmpty(cameraFormat))
                return;
            // The camera is selected on every call, even when the loop is already running, and a
            // selection failure throws here before any thread is made.
            SelectCamera(cameraPlugin, cameraFormat, integrationTimeMs);
            // A running loop that has not been asked to stop is kept. One that has been cancelled
            // but is still finishing is replaced, and it ends at its next check of its own token.
            if (_RawFrameThread != null && _RawFrameThread.IsAlive && !_RawFrameStop.IsCancellationRequested)
                return;
            var stop = new CancellationTokenSource();
            _RawFrameStop = stop;
            // Each loop captures its own token, so replacing _RawFrameStop cannot restart an old
            // loop. As a background thread, it does not keep the process alive.
            _RawFrameThread = new Thread(() => RawFrameLoop(stop.Token)) { IsBackground = true, Name = "Raw frames" };
            _RawFrameThread.Start();
        }

        public void StopRawFrameThread(bool wait = true)
        {
            var stop = _RawFrameStop;
            if (stop != null)
                stop.Cancel();
            var thread = _RawFrameThread;
            // Joining from the loop thread itself would never return, so that case only cancels.
            // Otherwise the wait can last one acquisition (up to the command timeout) plus one
            // sleep.
            if (wait && thread != null && thread != Thread.CurrentThread)
                thread.Join();
        }

        public Frame GetCurrentRawFrame()
        {
            return _CurrentRawFrame;
        }

        /// <summary>
        /// Each pass holds the lock for one acquisition and peek, then releases it before sleeping.
        /// A WavefrontAPIException from either step ends the loop and leaves the last frame in
        /// _CurrentRawFrame.
        /// </summary>
        private void RawFrameLoop(CancellationToken stop)
        {
            try
            {
                while (!stop.IsCancellationRequested)
                {
                    lock (_CommandLock)
                    {
                        // shown, not taken into use: the measurement's frames stay the current and the kept ones
                        Run(() => Service.Acquire(1), h => Service.AcquireFinished += h, h => Service.AcquireFinished -= h);
                        var frame = Service.PeekNextFrame();
                        Check(frame.Item1);
                        _CurrentRawFrame = frame.Item2;
                    }
                    Thread.Sleep(RawFrameIntervalMilliseconds);
                }
            }
            catch (WavefrontAPIException)
            {
                // The camera stopped delivering frames: the live view ends.
            }
        }

        /// <summary>
        /// Monitor locks are re-entrant, so this may run inside AcquireImages's lock and call
        /// SetCameraPlugin, which locks again. Exposure is set and checked on every call, unlike in
        /// SetIntegrationTime.
        /// </summary>
        private void SelectCamera(string cameraPlugin, string cameraFormat, double integrationTimeMs)
        {
            lock (_CommandLock)
            {
                if (cameraPlugin != _CameraPlugin)
                    SetCameraPlugin(cameraPlugin);
                if (cameraFormat != _CameraFormat)
                {
                    Check(Service.SetCameraFormat(cameraFormat));
                    _CameraFormat = cameraFormat;
                }
                Check(Service.SetCamExposure(integrationTimeMs));
            }
        }

        #endregion

        #region Measurement

        public void SetAveragingCount(string plugin, uint count, double weight)
        {
            lock (_CommandLock)
            {
                Check(Service.SetFrameAveragingPlugin(plugin));
                Check(Service.EnableFrameAveraging(count, weight));
            }
        }

        public void RestartAveraging() { Check(Service.RestartFrameAveraging()); }

        public void DisableAveraging() { Check(Service.DisableFrameAveraging()); }

        public bool CheckAveragingComplete()
        {
            var complete = Service.IsFrameAveragingComplete();
            Check(complete.Item1);
            return complete.Item2;
        }

        public void ClearUnprocessedBuffer() { Check(Service.ClearAllFrames()); }

        public void AcquireImages(string cameraPlugin, string cameraFormat, int count, double integrationTimeMs)
        {
            lock (_CommandLock)
            {
                // Selection and acquisition share one hold of the lock, so the live-view loop
                // cannot take a frame between the camera change and this acquisition.
                SelectCamera(cameraPlugin, cameraFormat, integrationTimeMs);
                Run(() => Service.Acquire((uint)count), h => Service.AcquireFinished += h, h => Service.AcquireFinished -= h);
            }
        }

        public void UseNextFrame() { Check(Service.UseNextFrame()); }

        /// <summary>
        /// Filters the current frame, or frame frameNumber of the frames kept (re-processing); -1 is the current frame.
        /// </summary>
        public void FilterNoise(string plugin, uint threshold, int frameNumber = -1)
        {
            lock (_CommandLock)
            {
                Check(Service.SetNoiseFilterPlugin(plugin));
                // Only a non-negative number selects a kept frame; -1 or any other negative value
                // leaves the current selection as it is.
                if (frameNumber >= 0)
                    Check(Service.SelectFrame(frameNumber));
                Run(() => Service.FilterNoise(threshold), h => Service.FilterNoiseFinished += h, h => Service.FilterNoiseFinished -= h);
            }
        }

        /// <summary>
        /// Computes the centroids of the frame that FilterNoise has just filtered (frameNumber names the same frame).
        /// </summary>
        public void ComputeCentroids(string plugin, double threshold, int frameNumber = -1)
        {
            lock (_CommandLock)
            {
                Check(Service.SetCentroidPlugin(plugin));
                Run(() => Service.ComputeCentroids(threshold), h => Service.ComputeCentroidsFinished += h, h => Service.ComputeCentroidsFinished -= h);
            }
        }

        public void ComputeSecondMoments(string plugin, bool filterLowQuality, double threshold)
        {
            lock (_CommandLock)
            {
                Check(Service.SetSecondMomentPlugin(plugin));
                Run(() => Service.ComputeSecondMoments(filterLowQuality, threshold), h => Service.ComputeSecondMomentsFinished += h, h => Service.ComputeSecondMomentsFinished -= h);
            }
        }

        public void ComputeDeviationAngles(string plugin)
        {
            lock (_CommandLock)
            {
                Check(Service.SetDeviationAnglePlugin(plugin));
                Run(() => Service.ComputeDeviationAngles(), h => Service.ComputeDeviationAnglesFinished += h, h => Service.ComputeDeviationAnglesFinished -= h);
            }
        }

        public void RemoveDVATipTilt(string plugin)
        {
            lock (_CommandLock)
            {
                Check(Service.SetRemoveTipTiltPlugin(plugin));
                // Tip/tilt removal waits on the general PluginOperationFinished event rather than
                // on an event of its own.
                Run(() => Service.RemoveTipTilt(), h => Service.PluginOperationFinished += h, h => Service.PluginOperationFinished -= h);
            }
        }

        public void ComputeModalWavefront(string plugin, uint order, double circleThreshold, double radiusM, double centerXM, double centerYM, bool autoCenter, bool autoRadius)
        {
            lock (_CommandLock)
            {
                Check(Service.SetModalWavefrontPlugin(plugin));
                // Order and circle are set before the computation starts. The modal and zonal
                // commands both wait on ComputeWavefrontFinished.
                Check(Service.SetCoefficientOrder(order));
                Check(Service.SetModalCircle(new ModalCircle
                {
                    Threshold = circleThreshold,
                    Radius = radiusM,
                    CenterX = centerXM,
                    CenterY = centerYM,
                    AutoCenter = autoCenter,
                    AutoRadius = autoRadius
                }));
                Run(() => Service.ComputeModalWavefront(), h => Service.ComputeWavefrontFinished += h, h => Service.ComputeWavefrontFinished -= h);
            }
        }

        public void ComputeZonalWavefront(string plugin, bool weightByIrradiance)
        {
            lock (_CommandLock)
            {
                Check(Service.SetZonalWavefrontPlugin(plugin));
                Check(Service.SetZonalWeightByIrradiance(weightByIrradiance));
                Run(() => Service.ComputeZonalWavefront(), h => Service.ComputeWavefrontFinished += h, h => Service.ComputeWavefrontFinished -= h);
            }
        }

        /// <summary>
        /// The latest measurement. The timers take the last one fetched while another command runs; a measurement
        /// (wait) waits for the one it has just computed.
        /// </summary>
        public WavefrontData GetCurrentMeasurement(bool wait = false)
        {
            // A zero timeout returns at once if a command holds the lock, while Timeout.Infinite
            // blocks until the lock is free. Without the lock, or after a failed read, the last
            // cached measurement is returned.
            if (Monitor.TryEnter(_CommandLock, wait ? Timeout.Infinite : 0))
            {
                try
                {
                    var data = Service.GetCurrentCalculation();
                    if (data.Item1.Status == StatusCode.Success && data.Item2 != null)
                        _CurrentMeasurement = data.Item2;
                }
                finally { Monitor.Exit(_CommandLock); }
            }
            return _CurrentMeasurement;
        }

        #endregion

        #region Plugin lists

        public List<string> GetAveragingPlugins() { return GetPlugins(PluginCategory.FrameAveraging); }
        public List<string> GetCentroidPlugins() { return GetPlugins(PluginCategory.Centroid); }
        public List<string> GetDeviationAnglePlugins() { return GetPlugins(PluginCategory.DeviationAngle); }
        public List<string> GetModalPlugins() { return GetPlugins(PluginCategory.ModalWavefront); }
        public List<string> GetNoisePlugins() { return GetPlugins(PluginCategory.NoiseFilter); }
        public List<string> GetSecondMomentPlugins() { return GetPlugins(PluginCategory.SecondMoment); }
        public List<string> GetZonalPlugins() { return GetPlugins(PluginCategory.ZonalWavefront); }

        private List<string> GetPlugins(PluginCategory category)
        {
            var plugins = Service.GetAvailablePlugins(category);
            // A failed status or a null list gives an empty list, so callers never get null.
            return plugins.Item1.Status == StatusCode.Success && plugins.Item2 != null ? plugins.Item2 : new List<string>();
        }

        #endregion

        #region Masks

        // The mask screen sets these up from its constructor, where nothing catches: their failures leave empty lists.

        public void SetMaskControllerPlugin(string name) { Service.SetMaskControllerPlugin(name); }

        public List<Tuple<int, string>> GetMaskTypes()
        {
            // The status is ignored; only a null list is replaced, and the two getters below do
            // the same.
            var types = Service.GetMaskTypes();
            return types.Item2 ?? new List<Tuple<int, string>>();
        }

        public List<MaskData> GetMasks()
        {
            var masks = Service.GetMasks();
            return masks.Item2 ?? new List<MaskData>();
        }

        public List<Region> GetRegions()
        {
            var regions = Service.GetRegions();
            return regions.Item2 ?? new List<Region>();
        }

        public void ClearAllMasks() { Service.ClearAllMasks(); }

        public void AddMask(MaskData mask) { Check(Service.AddMask(mask)); }

        public void ClearMask(int maskId) { Check(Service.ClearMask(maskId)); }

        public void SetRegionAssociation(uint regionId, bool associated) { Check(Service.SetRegionAssociation(regionId, associated)); }

        #endregion

        #region Running commands

        /// <summary>
        /// Starts an asynchronous API command and waits for its completion event.
        /// </summary>
        private void Run(Func<CommandStatus> start, Action<EventHandler<APIStatusEventArgs>> subscribe, Action<EventHandler<APIStatusEventArgs>> unsubscribe)
        {
            CommandStatus finished = null;
            // Not disposed: after a timeout the event may still come.
            var done = new ManualResetEvent(false);
            // The handler records the completion status and releases the wait. It is subscribed
            // before start runs, so a completion raised at once is still seen.
            EventHandler<APIStatusEventArgs> handler = (sender, e) => { finished = e.Status; done.Set(); };
            subscribe(handler);
            try
            {
                // A start that fails throws here, and the finally block still unsubscribes the
                // handler.
                Check(start());
                if (!done.WaitOne(CommandTimeoutMilliseconds))
                    finished = new CommandStatus(StatusCode.Timeout, (int)StatusCode.Timeout, StatusCode.Timeout.ToString());
            }
            finally
            {
                unsubscribe(handler);
            }
            // Either the event's status or the synthesized timeout reaches Check, which throws for
            // anything but Success.
            Check(finished);
        }

        private static void Check(CommandStatus result)
        {
            if (result.Status != StatusCode.Success)
            {
                string errorMsg;
                // WouldBlock gets the TimeoutError text. Every other failure, including Run's own
                // Timeout, is formatted into ServiceError with the backend code and status string.
                if (result.Status == StatusCode.WouldBlock)
                    errorMsg = ApplicationResources.TimeoutError;
                else
                    errorMsg = string.Format(ApplicationResources.ServiceError, result.BackendStatus, result.StatusString);
                throw new WavefrontAPIException(errorMsg);
            }
        }

        #endregion
    }
}
