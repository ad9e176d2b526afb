/*
 * Wraps a kernel interface in a managed command API: each public method forwards one kernel call
 * and turns the kernel's StatusCode into a CommandStatus. Synchronous commands go through Call,
 * and getters go through Get, which collects the kernel's out value with the status. Long-running
 * commands go through Start. It queues the kernel call on a pool thread, returns Success at once,
 * and later raises that command's completion event with the real status and any result. A single
 * lock in Call serializes every kernel call from one instance. The enums are the kernel's
 * operation and status codes, and several of them give alias names that share a value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading;
using Velvilia.WaveFrontAPI.Enums;
using Velvilia.WaveFrontAPI.Interfaces;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// FileApply passes these values to the kernel unchanged. An alias carries the same integer as
    /// its target, so RawFrame and ApplyImage both send 4 and the kernel cannot tell which name was
    /// used.
    /// </summary>
    public enum ApplyOperation : int
    {
        ApplyCameraProperties = 0,
        ApplyCentroids = 1,
        ApplyCoefficients = 2,
        ApplyDVA = 3,
        ApplyImage = 4,
        ApplyReference = 5,
        ApplySecondMoments = 6,
        ApplyModalWavefront = 7,
        ApplyWFS = 8,
        ApplyZonalWavefront = 9,
        // The names the callers use.
        RawFrame = ApplyImage,
        Calibration = ApplyCameraProperties,
        Reference = ApplyReference,
        ReferenceFile = ApplyReference,
        /// <summary>
        /// Both names resolve to ApplyWFS, so either one sends 8.
        /// </summary>
        ImageSpace = ApplyWFS,
        ConfigWavefrontSensor = ApplyWFS,
    }

    /// <summary>
    /// GetFileInfo takes one of these and returns the kernel's name string alongside the status.
    /// </summary>
    public enum InfoOperation : int
    {
        GetAppliedRefName = 0,
        GetAssociatedRefName = 1,
        GetLoadedRefName = 2,
    }

    /// <summary>
    /// FileLoad sends these values together with a path. ImageFile sends 3, the same as LoadIMG,
    /// and Reference and ReferenceFile both send 4.
    /// </summary>
    public enum LoadOperation : int
    {
        LoadCentroids = 0,
        LoadCoefficients = 1,
        LoadDeviationAngles = 2,
        LoadIMG = 3,
        LoadReference = 4,
        LoadSecondMoments = 5,
        LoadModalWavefront = 6,
        LoadZonalWavefront = 7,
        // The names the callers use.
        ImageFile = LoadIMG,
        Reference = LoadReference,
        ReferenceFile = LoadReference,
    }

    /// <summary>
    /// Numbering starts at 1, so default(ReconstructionType) is 0, which matches no named member.
    /// </summary>
    public enum ReconstructionType : int
    {
        Modal = 1,
        Zonal = 2,
    }

    /// <summary>
    /// Values 0 to 9 are all distinct here, unlike the aliased enums above.
    /// </summary>
    public enum ReferenceType : int
    {
        CollimatedSingleShotReference = 0,
        CollimatedAveragedReference = 1,
        MechanicalReference = 2,
        PointSourceReference = 3,
        // The reference wizard's names: how the windows are found, and where the reference comes from.
        Energy = 4,
        Centroid = 5,
        AutoCreateFactoryReference = 6,
        ManuallyCreateFactoryReference = 7,
        FromZygoFile = 8,
        UpgradeFromLegacyReference = 9,
    }

    /// <summary>
    /// FileSave sends these values together with a path. For example, FreeformCoefficient is
    /// SaveModalWavefront, so saving it sends 6.
    /// </summary>
    public enum SaveOperation : int
    {
        SaveCentroids = 0,
        SaveCoefficients = 1,
        SaveDVA = 2,
        SaveImage = 3,
        SaveReference = 4,
        SaveSecondMoments = 5,
        SaveModalWavefront = 6,
        SaveZonalWavefront = 7,
        // The names the callers use.
        Centroid = SaveCentroids,
        Coefficient = SaveCoefficients,
        DeviationAngle = SaveDVA,
        Image = SaveImage,
        Reference = SaveReference,
        SecondMoment = SaveSecondMoments,
        FreeformCoefficient = SaveModalWavefront,
        ZonalWavefront = SaveZonalWavefront,
    }

    /// <summary>
    /// Call reports a status both as its integer and as its ToString text. Timeout and WouldBlock
    /// share the value 1, so comparing a status against either name gives the same result. The text
    /// for 1 can be either name, because enum ToString returns one of the names when several share
    /// a value.
    /// </summary>
    public enum StatusCode : int
    {
        Success = 0,
        Timeout = 1,
        ConnectionNotOpen = 2,
        AlreadyOpen = 3,
        AlreadyClosed = 4,
        ClientIDError = 5,
        CommunicationFailure = 6,
        NoPluginsAvailable = 7,
        NoPluginSelected = 8,
        SetPluginFailure = 9,
        UnknownPluginFailure = 10,
        FrameBufferFailure = 11,
        CameraPluginFailure = 12,
        ReferencePluginFailure = 13,
        NoiseFilterPluginFailure = 14,
        CentroidPluginFailure = 15,
        FrameAvgPluginFailure = 16,
        SecondMomentPluginFailure = 17,
        DevAnglePluginFailure = 18,
        WavefrontPluginFailure = 19,
        RemoveTipTiltFailure = 20,
        PowerMapFailure = 21,
        MaskControllerPluginFailure = 22,
        MaskGeneratorPluginFailure = 23,
        MaskOperationFailure = 24,
        ModalCircleFailure = 25,
        GetWavefrontSensorFailure = 26,
        SetWavefrontSensorFailure = 27,
        CollimationAborted = 28,
        InvalidFileIOCommand = 29,
        FileIOFailure = 30,
        GetMeasurementFailure = 31,
        GetNextFrame_FoundNoFrames = 32,
        GetReferenceFailure = 33,
        InvalidStringParameter = 34,
        InvalidObjectParameter = 35,
        ClearReferenceAndDataFailure = 36,
        // The name the callers use.
        WouldBlock = Timeout,
    }

    /// <summary>
    /// Each value from 0 to 7 has exactly one Rot alias. For example, RotDownSwapYes is a
    /// horizontal flip followed by a 180-degree turn. Because a 180-degree turn equals flipping
    /// both axes, the result is FlipVertical, 1.
    /// </summary>
    public enum TransformEnum : int
    {
        NoTransform = 0,
        FlipVertical = 1,
        FlipHorizontal = 2,
        FlipBoth = 3,
        RotateAntiClockwise = 4,
        RotateClockwise = 5,
        FlipHorizontalRotateClockwise = 6,
        FlipVerticalRotateClockwise = 7,
        // The names the callers use: rotation (up, right = 90 degrees clockwise, down, left) after an optional horizontal flip.
        RotUpSwapNo = NoTransform,
        RotUpSwapYes = FlipHorizontal,
        RotDownSwapYes = FlipVertical,
        RotDownSwapNo = FlipBoth,
        RotRightSwapNo = RotateClockwise,
        RotRightSwapYes = FlipHorizontalRotateClockwise,
        RotLeftSwapNo = RotateAntiClockwise,
        RotLeftSwapYes = FlipVerticalRotateClockwise,
    }

    public enum ValidateOperation : int
    {
        ValidateCameraProperties = 0,
        ValidateWFS = 1,
    }

    /// <summary>
    /// The managed API over the WaveFrontKernel. Synchronous commands return a CommandStatus or a
    /// Tuple&lt;CommandStatus, T&gt;. An asynchronous command returns at once and later raises exactly one
    /// completion event with its final status: after it has returned, on a pool thread, with no lock held,
    /// so handlers may issue the next command. Kernel calls are serialized.
    /// </summary>
    public class WaveFrontAPI
    {
        /// <summary>
        /// Func cannot declare an out parameter, so this delegate lets kernel getters such as
        /// GetCameraProperties be passed as method groups or as lambdas that write to the out
        /// value.
        /// </summary>
        private delegate StatusCode KernelGetter<T>(out T value);

        // Callers start waiting for the completion event just after the command returns.
        private const int EventDelayMilliseconds = 20;

        /// <summary>
        /// Every command reaches the kernel only through this field, always via Call.
        /// </summary>
        private readonly IWaveFrontKernel _Kernel;
        /// <summary>
        /// This is a per-instance lock, and Call is the only code that takes it. Synchronous and
        /// pool-thread calls from this object therefore reach the kernel one at a time, while a
        /// second WaveFrontAPI over the same kernel does not share the lock.
        /// </summary>
        private readonly object _KernelLock = new object();

        public WaveFrontAPI(IWaveFrontKernel kernel)
        {
            _Kernel = kernel;
        }

        /// <summary>
        /// Each Start-based command raises one of these events on a pool thread. The pairing is not
        /// one-to-one: ComputeModalWavefront and ComputeZonalWavefront both raise
        /// ComputeWavefrontFinished, and RemoveTipTilt raises PluginOperationFinished.
        /// </summary>
        public event EventHandler<APIStatusEventArgs> AcquireFinished;
        public event EventHandler<APIStatusEventArgs> FilterNoiseFinished;
        public event EventHandler<APIStatusEventArgs> ComputeCentroidsFinished;
        public event EventHandler<APIStatusEventArgs> ComputeSecondMomentsFinished;
        public event EventHandler<APIStatusEventArgs> ComputeDeviationAnglesFinished;
        public event EventHandler<APIStatusEventArgs> ComputeWavefrontFinished;
        public event EventHandler<APIStatusEventArgs> PluginOperationFinished;
        public event EventHandler<MeasurementEventArgs> GetMeasurementFinished;
        public event EventHandler<ReferenceCreationEventArgs> ReferenceCreationOperationFinished;

        #region Plugins

        /// <summary>
        /// The lambda captures category and hands the kernel's out list back through Get. The list
        /// is null if the kernel call throws.
        /// </summary>
        public Tuple<CommandStatus, List<string>> GetAvailablePlugins(PluginCategory category)
        {
            return Get((out List<string> names) => _Kernel.GetPlugins(category, out names));
        }

        /// <summary>
        /// These getters each fix the category and share GetActivePlugin, so they all follow the
        /// same status and exception path.
        /// </summary>
        public Tuple<CommandStatus, string> GetActiveCameraPlugin() { return GetActivePlugin(PluginCategory.Camera); }
        public Tuple<CommandStatus, string> GetActiveCentroidPlugin() { return GetActivePlugin(PluginCategory.Centroid); }
        public Tuple<CommandStatus, string> GetActiveNoiseFilterPlugin() { return GetActivePlugin(PluginCategory.NoiseFilter); }
        public Tuple<CommandStatus, string> GetActiveDeviationAnglePlugin() { return GetActivePlugin(PluginCategory.DeviationAngle); }

        /// <summary>
        /// Every setter differs only in the category it passes to SetPlugin. SetCameraFormat also
        /// uses this plugin path, with the CameraFormat category.
        /// </summary>
        public CommandStatus SetCameraPlugin(string name) { return SetPlugin(PluginCategory.Camera, name); }
        public CommandStatus SetCameraFormat(string name) { return SetPlugin(PluginCategory.CameraFormat, name); }
        public CommandStatus SetNoiseFilterPlugin(string name) { return SetPlugin(PluginCategory.NoiseFilter, name); }
        public CommandStatus SetCentroidPlugin(string name) { return SetPlugin(PluginCategory.Centroid, name); }
        public CommandStatus SetFrameAveragingPlugin(string name) { return SetPlugin(PluginCategory.FrameAveraging, name); }
        public CommandStatus SetSecondMomentPlugin(string name) { return SetPlugin(PluginCategory.SecondMoment, name); }
        public CommandStatus SetDeviationAnglePlugin(string name) { return SetPlugin(PluginCategory.DeviationAngle, name); }
        public CommandStatus SetRemoveTipTiltPlugin(string name) { return SetPlugin(PluginCategory.RemoveTipTilt, name); }
        public CommandStatus SetModalWavefrontPlugin(string name) { return SetPlugin(PluginCategory.ModalWavefront, name); }
        public CommandStatus SetZonalWavefrontPlugin(string name) { return SetPlugin(PluginCategory.ZonalWavefront, name); }
        public CommandStatus SetReferencePlugin(string name) { return SetPlugin(PluginCategory.Reference, name); }
        public CommandStatus SetMaskControllerPlugin(string name) { return SetPlugin(PluginCategory.MaskController, name); }

        private Tuple<CommandStatus, string> GetActivePlugin(PluginCategory category)
        {
            return Get((out string name) => _Kernel.GetActivePlugin(category, out name));
        }

        private CommandStatus SetPlugin(PluginCategory category, string name)
        {
            return Call(() => _Kernel.SetPlugin(category, name));
        }

        #endregion

        #region Camera and frames

        public Tuple<CommandStatus, CameraProperties> GetCamProperties() { return Get<CameraProperties>(_Kernel.GetCameraProperties); }
        public Tuple<CommandStatus, CameraConfiguration> GetCamConfig() { return Get<CameraConfiguration>(_Kernel.GetCameraConfiguration); }
        public CommandStatus SetCamExposure(double exposure) { return Call(() => _Kernel.SetExposure(exposure)); }

        /// <summary>
        /// The Success returned here only means the work was queued. The kernel's real status for
        /// the acquisition arrives later in AcquireFinished.
        /// </summary>
        public CommandStatus Acquire(uint count)
        {
            return Start(() => _Kernel.Acquire(count), status => Raise(AcquireFinished, new APIStatusEventArgs(status)));
        }

        public Tuple<CommandStatus, Frame> PeekNextFrame() { return Get<Frame>(_Kernel.PeekNextFrame); }
        public CommandStatus UseNextFrame() { return Call(_Kernel.UseNextFrame); }
        public CommandStatus ClearAllFrames() { return Call(_Kernel.ClearAllFrames); }
        public CommandStatus SelectFrame(int frameNumber) { return Call(() => _Kernel.SelectFrame(frameNumber)); }

        public CommandStatus EnableFrameAveraging(uint count, double weight) { return Call(() => _Kernel.EnableFrameAveraging(count, weight)); }
        public CommandStatus DisableFrameAveraging() { return Call(_Kernel.DisableFrameAveraging); }
        public CommandStatus RestartFrameAveraging() { return Call(_Kernel.RestartFrameAveraging); }
        public Tuple<CommandStatus, bool> IsFrameAveragingComplete() { return Get<bool>(_Kernel.IsFrameAveragingComplete); }

        #endregion

        #region Processing

        /// <summary>
        /// The returned status only confirms queuing, and FilterNoiseFinished carries the kernel's
        /// result. The same holds for each compute command below.
        /// </summary>
        public CommandStatus FilterNoise(uint threshold)
        {
            return Start(() => _Kernel.FilterNoise(threshold), status => Raise(FilterNoiseFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus ComputeCentroids(double threshold)
        {
            return Start(() => _Kernel.ComputeCentroids(threshold), status => Raise(ComputeCentroidsFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus ComputeSecondMoments(bool filterLowQuality, double threshold)
        {
            return Start(() => _Kernel.ComputeSecondMoments(filterLowQuality, threshold), status => Raise(ComputeSecondMomentsFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus ComputeDeviationAngles()
        {
            return Start(_Kernel.ComputeDeviationAngles, status => Raise(ComputeDeviationAnglesFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus RemoveTipTilt()
        {
            return Start(_Kernel.RemoveTipTilt, status => Raise(PluginOperationFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus SetCoefficientOrder(uint order) { return Call(() => _Kernel.SetCoefficientOrder(order)); }
        public CommandStatus SetModalCircle(ModalCircle circle) { return Call(() => _Kernel.SetModalCircle(circle)); }

        public CommandStatus ComputeModalWavefront()
        {
            return Start(_Kernel.ComputeModalWavefront, status => Raise(ComputeWavefrontFinished, new APIStatusEventArgs(status)));
        }

        public CommandStatus SetZonalWeightByIrradiance(bool weightByIrradiance) { return Call(() => _Kernel.SetZonalWeightByIrradiance(weightByIrradiance)); }

        public CommandStatus ComputeZonalWavefront()
        {
            return Start(_Kernel.ComputeZonalWavefront, status => Raise(ComputeWavefrontFinished, new APIStatusEventArgs(status)));
        }

        public Tuple<CommandStatus, double> GetLastNoiseThreshold() { return Get<double>(_Kernel.GetLastNoiseThreshold); }
        public Tuple<CommandStatus, double> GetLastCentroidThreshold() { return Get<double>(_Kernel.GetLastCentroidThreshold); }

        /// <summary>
        /// data is a captured local. The kernel fills it inside Call on the pool thread, and the
        /// callback reads it only after Call returns, so the event carries the measurement. If the
        /// kernel throws, data stays null and the status is CommunicationFailure.
        /// </summary>
        public CommandStatus GetCurrentMeasurement()
        {
            WavefrontData data = null;
            return Start(() => _Kernel.GetCurrentMeasurement(out data), status => Raise(GetMeasurementFinished, new MeasurementEventArgs(status, data)));
        }

        /// <summary>
        /// This calls the same kernel method as GetCurrentMeasurement, but synchronously on the
        /// caller's thread, under the lock, with no event.
        /// </summary>
        public Tuple<CommandStatus, WavefrontData> GetCurrentCalculation() { return Get<WavefrontData>(_Kernel.GetCurrentMeasurement); }

        #endregion

        #region Reference and sensor

        public Tuple<CommandStatus, Reference> GetReference() { return Get<Reference>(_Kernel.GetReference); }
        public Tuple<CommandStatus, WavefrontSensor> GetWavefrontSensor() { return Get<WavefrontSensor>(_Kernel.GetWavefrontSensor); }
        public CommandStatus SetWavefrontSensor(WavefrontSensor wfs) { return Call(() => _Kernel.SetWavefrontSensor(wfs)); }

        public CommandStatus CreateReferenceWindows(ReferenceSettings settings)
        {
            return StartReferenceStep((out ReferenceCreationStepResult result) => _Kernel.CreateReferenceWindows(settings, out result));
        }

        public CommandStatus CreateReferenceCentroids(ReferenceSettings settings)
        {
            return StartReferenceStep((out ReferenceCreationStepResult result) => _Kernel.CreateReferenceCentroids(settings, out result));
        }

        public CommandStatus AdjustReference(ReferenceSettings settings)
        {
            return StartReferenceStep((out ReferenceCreationStepResult result) => _Kernel.AdjustReference(settings, out result));
        }

        public CommandStatus CreateReference()
        {
            // The kernel's CreateReference already matches KernelGetter, so it is passed as a
            // method group with no settings.
            return StartReferenceStep(_Kernel.CreateReference);
        }

        /// <summary>
        /// This is shared by the four reference steps. The step's out result is captured the same
        /// way as in GetCurrentMeasurement and delivered with the status in
        /// ReferenceCreationOperationFinished.
        /// </summary>
        private CommandStatus StartReferenceStep(KernelGetter<ReferenceCreationStepResult> step)
        {
            ReferenceCreationStepResult result = null;
            return Start(() => step(out result), status => Raise(ReferenceCreationOperationFinished, new ReferenceCreationEventArgs(status, result)));
        }

        #endregion

        #region Masks and regions

        public Tuple<CommandStatus, List<Tuple<int, string>>> GetMaskTypes() { return Get<List<Tuple<int, string>>>(_Kernel.GetMaskTypes); }
        public CommandStatus AddMask(MaskData mask) { return Call(() => _Kernel.AddMask(mask)); }
        public CommandStatus ClearMask(int maskId) { return Call(() => _Kernel.ClearMask(maskId)); }
        public CommandStatus ClearAllMasks() { return Call(_Kernel.ClearAllMasks); }
        public Tuple<CommandStatus, List<MaskData>> GetMasks() { return Get<List<MaskData>>(_Kernel.GetMasks); }
        public Tuple<CommandStatus, List<Region>> GetRegions() { return Get<List<Region>>(_Kernel.GetRegions); }
        public CommandStatus SetRegionAssociation(uint regionId, bool associated) { return Call(() => _Kernel.SetRegionAssociation(regionId, associated)); }

        #endregion

        #region Files

        /// <summary>
        /// Aliased enum names reach the kernel as their shared integer, so
        /// FileLoad(LoadOperation.ReferenceFile, p) and FileLoad(LoadOperation.LoadReference, p)
        /// are the same call.
        /// </summary>
        public CommandStatus FileLoad(LoadOperation operation, string path) { return Call(() => _Kernel.FileLoad(operation, path)); }
        public CommandStatus FileApply(ApplyOperation operation) { return Call(() => _Kernel.FileApply(operation)); }
        public CommandStatus FileSave(SaveOperation operation, string path) { return Call(() => _Kernel.FileSave(operation, path)); }

        public Tuple<CommandStatus, string> GetFileInfo(InfoOperation operation)
        {
            return Get((out string name) => _Kernel.GetFileInfo(operation, out name));
        }

        #endregion

        #region Calling the kernel

        /// <summary>
        /// This is the single path to the kernel. It runs the command under the lock and converts
        /// the outcome into a CommandStatus whose code is the enum's integer.
        /// </summary>
        private CommandStatus Call(Func<StatusCode> command)
        {
            StatusCode status;
            try
            {
                // The lock statement releases the lock even when command throws, so one failing
                // call does not block later ones.
                lock (_KernelLock)
                {
                    status = command();
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes CommunicationFailure with code 6 and the exception's
                // message as text, whatever the kernel actually reported.
                return new CommandStatus(StatusCode.CommunicationFailure, (int)StatusCode.CommunicationFailure, ex.Message);
            }
            // The message is the enum name. For example, status 32 gives the text
            // GetNextFrame_FoundNoFrames.
            return new CommandStatus(status, (int)status, status.ToString());
        }

        /// <summary>
        /// This wraps the getter in a parameterless lambda so it can reuse Call's lock and
        /// exception handling. The out value is copied back through the captured local.
        /// </summary>
        private Tuple<CommandStatus, T> Get<T>(KernelGetter<T> getter)
        {
            // If the kernel throws before assigning, the caller gets default(T), which is null for
            // lists and strings and false for bool, together with CommunicationFailure.
            T value = default(T);
            var status = Call(() => getter(out value));
            return Tuple.Create(status, value);
        }

        // Runs the command on a pool thread after the caller has returned, then raises its one completion event.
        private CommandStatus Start(Func<StatusCode> command, Action<CommandStatus> finished)
        {
            // Two commands started back to back are queued separately. They can take the lock in
            // either order, and their events can arrive in either order.
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The delay comes before the kernel call, so it postpones both the command and its
                // event by 20 ms. Callers then have time to start waiting after the method
                // returns.
                Thread.Sleep(EventDelayMilliseconds);
                // Call has returned and released the lock before finished runs, so event handlers
                // can issue the next command without deadlocking.
                finished(Call(command));
            });
            // This returns immediately, so it is always Success with code 0, even if the kernel
            // later fails. Callers must read the event's status for the real outcome.
            return new CommandStatus(StatusCode.Success, 0, StatusCode.Success.ToString());
        }

        /// <summary>
        /// The event field is read when the pool thread runs the callback, not when the command
        /// starts. A handler attached after Start returns therefore still receives the event if it
        /// is attached before the command finishes.
        /// </summary>
        private void Raise<TArgs>(EventHandler<TArgs> handler, TArgs args) where TArgs : EventArgs
        {
            // With no subscribers the completion is dropped, and the kernel's status for that
            // command is not reported anywhere.
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
    }
}
