/*
 * Declares each kernel operation as a synchronous call that returns a StatusCode and passes any
 * data back through out parameters. The calls fall into groups: plugin selection, camera and frame
 * buffer, frame averaging, processing, reference and sensor, masks and regions, and files. The
 * data types they exchange (Frame, WavefrontData, Reference, MaskData, Region) are the same ones
 * the API's results and events carry.
 */
using System;
using System.Collections.Generic;
using Velvilia.WaveFrontAPI.Enums;

namespace Velvilia.WaveFrontAPI.Interfaces
{
    /// <summary>
    /// The WaveFrontKernel as the API sees it: one member per kernel operation. Every member runs synchronously
    /// and returns its status; WaveFrontAPI serializes the calls and raises the completion events.
    /// The current frame, reference, sensor, masks and results live in the kernel; the computations work on them.
    /// </summary>
    public interface IWaveFrontKernel
    {
        // Plugins
        StatusCode GetPlugins(PluginCategory category, out List<string> names);
        /// <summary>
        /// Plugins are addressed by a category and a name string, and GetPlugins lists the names
        /// for one category.
        /// </summary>
        StatusCode GetActivePlugin(PluginCategory category, out string name);
        StatusCode SetPlugin(PluginCategory category, string name);

        // Camera and frame buffer
        StatusCode GetCameraProperties(out CameraProperties properties);
        StatusCode GetCameraConfiguration(out CameraConfiguration configuration);
        /// <summary>
        /// The exposure is given in milliseconds, the same unit that CameraConfiguration.Exposure
        /// reports.
        /// </summary>
        StatusCode SetExposure(double exposureMs);
        StatusCode Acquire(uint count);
        StatusCode PeekNextFrame(out Frame frame);
        StatusCode UseNextFrame();
        StatusCode ClearAllFrames();
        StatusCode SelectFrame(int frameNumber);

        // Frame averaging
        StatusCode EnableFrameAveraging(uint count, double weight);
        StatusCode DisableFrameAveraging();
        StatusCode RestartFrameAveraging();
        StatusCode IsFrameAveragingComplete(out bool complete);

        // Processing
        StatusCode FilterNoise(uint threshold);
        StatusCode ComputeCentroids(double threshold);
        StatusCode ComputeSecondMoments(bool filterLowQuality, double threshold);
        StatusCode ComputeDeviationAngles();
        StatusCode RemoveTipTilt();
        StatusCode SetCoefficientOrder(uint order);
        StatusCode SetModalCircle(ModalCircle circle);
        StatusCode ComputeModalWavefront();
        StatusCode SetZonalWeightByIrradiance(bool weightByIrradiance);
        StatusCode ComputeZonalWavefront();
        StatusCode GetLastNoiseThreshold(out double threshold);
        StatusCode GetLastCentroidThreshold(out double threshold);
        /// <summary>
        /// Returns the measurement as a WavefrontData, the same type MeasurementEventArgs hands to
        /// event handlers.
        /// </summary>
        StatusCode GetCurrentMeasurement(out WavefrontData data);

        // Reference and sensor
        StatusCode GetReference(out Reference reference);
        StatusCode GetWavefrontSensor(out WavefrontSensor sensor);
        StatusCode SetWavefrontSensor(WavefrontSensor sensor);
        /// <summary>
        /// CreateReferenceWindows, CreateReferenceCentroids and AdjustReference each take the
        /// ReferenceSettings, while CreateReference takes none. All four return a
        /// ReferenceCreationStepResult, the type ReferenceCreationEventArgs carries.
        /// </summary>
        StatusCode CreateReferenceWindows(ReferenceSettings settings, out ReferenceCreationStepResult result);
        StatusCode CreateReferenceCentroids(ReferenceSettings settings, out ReferenceCreationStepResult result);
        StatusCode AdjustReference(ReferenceSettings settings, out ReferenceCreationStepResult result);
        StatusCode CreateReference(out ReferenceCreationStepResult result);

        // Masks and regions
        StatusCode GetMaskTypes(out List<Tuple<int, string>> types);
        StatusCode AddMask(MaskData mask);
        /// <summary>
        /// The id is MaskData.MaskID, which stays -1 on a new MaskData until the kernel assigns
        /// one.
        /// </summary>
        StatusCode ClearMask(int maskId);
        StatusCode ClearAllMasks();
        StatusCode GetMasks(out List<MaskData> masks);
        StatusCode GetRegions(out List<Region> regions);
        /// <summary>
        /// regionId has the same uint type as Region.RegionID, and the flag is what
        /// Region.Association reports.
        /// </summary>
        StatusCode SetRegionAssociation(uint regionId, bool associated);

        // Files
        StatusCode FileLoad(LoadOperation operation, string path);
        StatusCode FileApply(ApplyOperation operation);
        StatusCode FileSave(SaveOperation operation, string path);
        StatusCode GetFileInfo(InfoOperation operation, out string name);
    }
}
