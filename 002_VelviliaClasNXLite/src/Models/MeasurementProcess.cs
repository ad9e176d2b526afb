/*
 * Runs the wavefront analysis on the shared WavefrontClient instance in three chained stages.
 * AnalyzeRawFrame filters noise and finds centroids; AnalyzeFromCentroid computes second moments,
 * deviation angles and optional tip/tilt removal; AnalyzeFromDVA reconstructs the wavefront and
 * copies the client's current measurement into a new WavefrontDataModel. The public task builders
 * enter this chain at different stages, depending on whether a new camera frame, stored frames,
 * centroids or deviation angles are the starting point. Each builder returns an unstarted Task
 * that the caller must start, and each stage works on the client state left by the stage before
 * it. FindAndLoadReference loads a reference, asking the user for a folder until it loads or the
 * dialog is cancelled.
 */
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Exceptions;
using Velvilia.ClasNXLite.Resources;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace Velvilia.ClasNXLite.Models
{

    /// <summary>
    /// Holds no fields; every step reads and writes the state of WavefrontClient.Instance.
    /// </summary>
    public class MeasurementProcess
    {
        /// <summary>
        /// Recalculates from the original image and applies averaging
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="UIState"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public Task<WavefrontDataModel> RecalculateAsync(WavefrontSettingsModel settings, UIStateModel UIState, IOStateModel ioState, CancellationTokenSource cancelToken)
        {
            // Load settings
            WavefrontClient.Instance.LoadReference(settings.ReferenceFileLocation);
            // The reference is loaded when this method is called, before the task exists. Stopping
            // the raw frame thread and everything after it run only once the caller starts the
            // task. Because the token is passed to the Task constructor, a task cancelled before
            // it starts never runs its body.
            return
                 new Task<WavefrontDataModel>(() =>
                 {
                     WavefrontClient.Instance.StopRawFrameThread();
                     WavefrontDataModel data = null;

                     // apply averaging import
                     SetFrameAveraging(settings);

                     bool averagingComplete = false;
                     cancelToken.Token.ThrowIfCancellationRequested();

                     int i = 0;

                     // Re-analyses stored frames 0, 1, 2 and so on, one per pass, until the client
                     // reports that averaging is complete. A cancellation between passes throws
                     // out of the task.
                     do
                     {
                         // Run cycle and do averaging
                         AnalyzeRawFrame(settings, UIState, i++);
                         cancelToken.Token.ThrowIfCancellationRequested();
                         averagingComplete = WavefrontClient.Instance.CheckAveragingComplete();
                     }
                     while (!averagingComplete);

                     // run update
                     data = AnalyzeFromCentroid(settings, UIState, cancelToken);
                     // AnalyzeFromCentroid returns null when it sees cancellation, so this throw
                     // turns that case into a cancelled task instead of a null result.
                     cancelToken.Token.ThrowIfCancellationRequested();

                     // Saving happens only after the analysis has finished without cancellation.
                     ioState.AutoSaveData();

                     return data;
                 }, cancelToken.Token);
        }

        /// <summary>
        /// Frame averaging as the settings give it, started anew.
        /// </summary>
        public void SetFrameAveraging(WavefrontSettingsModel settings)
        {
            // With averaging on, this sets the plugin, count and weight, then restarts averaging
            // so the count begins again; otherwise it switches averaging off.
            if (settings.UseFrameAveraging)
            {
                WavefrontClient.Instance.SetAveragingCount(settings.AveragingPlugin,
                    (uint)settings.AveragingNumber, settings.AveragingWeight);
                WavefrontClient.Instance.RestartAveraging();
            }
            else
                WavefrontClient.Instance.DisableAveraging();
        }

        /// <summary>
        /// Unlike RecalculateAsync, this stops the raw frame thread at call time, before the task
        /// starts, and acquires new camera frames instead of reusing stored ones.
        /// </summary>
        public Task<WavefrontDataModel> GetMeasurementTask(WavefrontSettingsModel settings, UIStateModel UIState, IOStateModel ioState, CancellationTokenSource cancelToken)
        {
            // Load settings
            WavefrontClient.Instance.LoadReference(settings.ReferenceFileLocation);
            WavefrontClient.Instance.StopRawFrameThread();

            return new Task<WavefrontDataModel>(() =>
            {
                WavefrontDataModel data;
                cancelToken.Token.ThrowIfCancellationRequested();

                // First, load or initialize measurement data.
                data = new WavefrontDataModel();

                // Sets the averaging count without the RestartAveraging call that
                // SetFrameAveraging makes.
                if (settings.UseFrameAveraging)
                    WavefrontClient.Instance.SetAveragingCount(settings.AveragingPlugin,
                        (uint)settings.AveragingNumber, settings.AveragingWeight);
                else
                    WavefrontClient.Instance.DisableAveraging();

                cancelToken.Token.ThrowIfCancellationRequested();

                // Clear unhandled buffer to prevent measurement measurement discrepency
                WavefrontClient.Instance.ClearUnprocessedBuffer();

                cancelToken.Token.ThrowIfCancellationRequested();
                bool averagingComplete = false;
                // Each pass acquires one frame, makes it current and analyses it with the default
                // frame number -1, repeating until the client reports that averaging is complete.
                do
                {
                    // Acquire one frame
                    WavefrontClient.Instance.AcquireImages(
                        settings.CameraPlugin,
                        settings.CameraFormat,
                        1,
                        settings.IntegrationTime);
                    cancelToken.Token.ThrowIfCancellationRequested();

                    // It is always the last image, no error checking necessary.
                    WavefrontClient.Instance.UseNextFrame();

                    // Run cycle and do averaging
                    AnalyzeRawFrame(settings, UIState);
                    cancelToken.Token.ThrowIfCancellationRequested();
                    averagingComplete = WavefrontClient.Instance.CheckAveragingComplete();
                }
                while (!averagingComplete);


                data = AnalyzeFromCentroid(settings, UIState, cancelToken);
                // A cancelled AnalyzeFromCentroid returns null, and throwing here keeps the code
                // below from writing camera fields into that null.
                cancelToken.Token.ThrowIfCancellationRequested();

                // Attach raw image data to final object for auto save.
                CameraProperties properties = WavefrontClient.Instance.GetCameraProperties();
                // The camera name comes from the settings' camera format, and the pixel sizes come
                // from the camera properties read just above.
                data.CameraName = settings.CameraFormat;
                data.PixelWidth = properties.PixelSizeX;
                data.PixelHeight = properties.PixelSizeY;

                ioState.AutoSaveData();

                return data;

            }, cancelToken.Token);
        }

        /// <summary>
        /// Gets an image from a file, returns it as a task
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="refPath"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Task<WavefrontDataModel> AnalyzeImageFileTask(string fileName, string refPath, WavefrontSettingsModel settings, UIStateModel uiState, int frameNumber, CancellationTokenSource cancelToken)
        {
            // Runs noise filtering and centroids for the given frame number, then the later
            // stages; fileName and refPath are not read here. There is no cancellation check after
            // the last stage, so a run cancelled inside the stages finishes with a null result.
            return new Task<WavefrontDataModel>(() =>
            {
                AnalyzeRawFrame(settings, uiState, frameNumber);
                // run the rest of the analysis after raw frame has uploaded
                return AnalyzeFromCentroid(settings, uiState, cancelToken);

            }, cancelToken.Token);
        }

        /// <summary>
        /// Starts at the centroid stage and works from the centroids the client already holds; a
        /// cancellation seen inside the stages yields null.
        /// </summary>
        public Task<WavefrontDataModel> AnalyzeCentroidFileTask(string fileName, string refPath, WavefrontSettingsModel settings, UIStateModel uiState, CancellationTokenSource cancelToken)
        {
            return new Task<WavefrontDataModel>(() =>
            {
                return AnalyzeFromCentroid(settings, uiState, cancelToken);
            }, cancelToken.Token);
        }

        /// <summary>
        /// Starts at the reconstruction stage and works from the deviation angles already held by
        /// the client.
        /// </summary>
        public Task<WavefrontDataModel> AnalyzeDVAFileTask(string fileName, string refPath, WavefrontSettingsModel settings, UIStateModel uiState, CancellationTokenSource cancelToken)
        {
            return new Task<WavefrontDataModel>(() =>
            {
                return AnalyzeFromDVA(settings, uiState, cancelToken);
            }, cancelToken.Token);
        }

        /// <summary>
        /// First part of analysis function.	  
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="uiState"></param>
        /// <param name="frameNumber"></param>
        private void AnalyzeRawFrame(WavefrontSettingsModel settings, UIStateModel uiState, int frameNumber = -1)
        {
            // The default frame number of -1 is what GetMeasurementTask uses, while
            // RecalculateAsync passes stored frame indexes. The status text is set before each
            // step so the UI shows the step that is running.
            uiState.StatusText = AcquireResources.FilterNoiseStep;
            WavefrontClient.Instance.FilterNoise(settings.NoisePlugin, (uint)settings.NoiseThreshold, frameNumber);

            uiState.StatusText = AcquireResources.CalcCentroidsStep;
            WavefrontClient.Instance.ComputeCentroids(settings.CentroidPlugin, settings.CentroidThreshold, frameNumber);
        }

        /// <summary>
        /// Second part of analysis function, no longer relies on raw frame; can be done completely in memory.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="uiState"></param>
        private WavefrontDataModel AnalyzeFromCentroid(WavefrontSettingsModel settings, UIStateModel uiState, CancellationTokenSource cancelToken)
        {
            // Returns null if cancellation is seen after the second moments. Once deviation angles
            // are computed, it always goes on to AnalyzeFromDVA, which checks for cancellation
            // again.
            WavefrontDataModel data = null;
            if (settings.UseSecondMoment)
            {
                uiState.StatusText = AcquireResources.CalcSecMomStep;
                WavefrontClient.Instance.ComputeSecondMoments(settings.SecondMomentPlugin, settings.FilterSecondMoments,
                    settings.SecondMomentThreshold);
                if (cancelToken.Token.IsCancellationRequested)
                    return data;
            }
            uiState.StatusText = AcquireResources.CalcDVAStep;
            WavefrontClient.Instance.ComputeDeviationAngles(settings.DeviationAnglePlugin);
            // Tip/tilt removal runs after the deviation angles and before the reconstruction in
            // AnalyzeFromDVA.
            if (settings.RemoveDVATipTilt)
                WavefrontClient.Instance.RemoveDVATipTilt(settings.RemoveTipTiltPlugin);

            return AnalyzeFromDVA(settings, uiState, cancelToken);
        }

        /// <summary>
        /// Third part of analysis function, no longer relies on centroid image storage steps; can be done completely in memory.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="uiState"></param>
        private WavefrontDataModel AnalyzeFromDVA(WavefrontSettingsModel settings, UIStateModel uiState, CancellationTokenSource cancelToken)
        {
            // Modal and zonal reconstruction are each optional and may both run. A cancellation
            // after either one returns null before the measurement is read.
            WavefrontDataModel data = null;
            if (settings.UseModalReconstruction)
            {
                uiState.StatusText = AcquireResources.CalcModalStep;
                // The settings keep the circle radius and center in millimeters, and they are
                // converted to meters for the client.
                WavefrontClient.Instance.ComputeModalWavefront(settings.ModalWavefrontPlugin, settings.ModalOrder, settings.ModalCircleThreshold,
                    Formulas.MillimetersToMeters(settings.ModalCircleRadiusMM),
                    Formulas.MillimetersToMeters(settings.ModalCircleXCenterMM), Formulas.MillimetersToMeters(settings.ModalCircleYCenterMM),
                    settings.ModalCircleAutoCenter, settings.ModalCircleAutoRadius);
                if (cancelToken.Token.IsCancellationRequested)
                    return data;
            }
            if (settings.UseZonalReconstruction)
            {
                uiState.StatusText = AcquireResources.CalcZonalStep;
                WavefrontClient.Instance.ComputeZonalWavefront(settings.ZonalWavefrontPlugin, settings.ZonalWeightByIrradiance);
                if (cancelToken.Token.IsCancellationRequested)
                    return data;
            }

            //acquire data
            WavefrontData result = WavefrontClient.Instance.GetCurrentMeasurement(true);
            // The status returns to idle once the measurement has been read.
            uiState.StatusText = ApplicationResources.MeasurementIdleText;

            //apply data to the datastore
            data = new WavefrontDataModel();
            // CopyData builds the model from the client result together with the settings.
            data.CopyData(result, settings);

            return data;
        }

        /// <summary>
        /// Attempts to load the specified reference. If it cannot be found,
        /// prompt the user for a directory and try again.
        /// 
        /// Returns a tuple of success and the reference location used.
        /// </summary>
        /// <param name="refPath"></param>
        /// <returns></returns>
        public Tuple<bool, string> FindAndLoadReference(string refPath)
        {

            // Loops until LoadReferenceForFile succeeds, and each failure opens a folder dialog
            // and retries with the chosen folder. Cancel returns false with an empty string and
            // applies nothing.
            bool refFound = false;
            do
            {
                refFound = WavefrontClient.Instance.LoadReferenceForFile(refPath);
                if (!refFound)
                {
                    //Cant find the reference path, prompt the user for folder
                    FolderBrowserDialog openRefDialog = new FolderBrowserDialog();
                    openRefDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                    openRefDialog.Description = FileIOResources.SelectReferenceDirectoryForFileLoad;
                    // A path that is not an existing directory, such as a file path, is replaced
                    // by its parent, so the dialog opens in the folder that holds it.
                    if (!Directory.Exists(refPath))
                        refPath = Directory.GetParent(refPath).FullName;
                    openRefDialog.SelectedPath = refPath;

                    DialogResult refResult = openRefDialog.ShowDialog();

                    if (refResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // The dialog is disposed on both the cancel path and the retry path.
                        openRefDialog.Dispose();
                        return new Tuple<bool, string>(false, string.Empty);
                    }

                    refPath = openRefDialog.SelectedPath;
                    openRefDialog.Dispose();
                }
            } while (!refFound);
            // The reference is applied only after a successful load. The returned path is the one
            // that loaded, which may differ from the argument.
            WavefrontClient.Instance.ApplyReferenceForFile();
            return new Tuple<bool, string>(true, refPath);
        }
    }

}
