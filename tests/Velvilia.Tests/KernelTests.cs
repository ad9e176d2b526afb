/*
 * Drives the in-process kernel through WaveFrontAPI and checks what a measurement, a reference, a
 * mask and saved files give back. Connect builds a fresh kernel and API and forwards every
 * completion event, tagged with a name, into one blocking queue. Run starts an asynchronous
 * command and then takes exactly one event from that queue, so commands go one at a time and every
 * event must be taken before the next command starts. SetUp adds the plugin and modal settings on
 * top of Connect. Measure chains acquire, frame selection, noise filter, centroids, deviation
 * angles and, optionally, the modal fit, and then reads the current calculation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Velvilia.ClasNXLite.Models;
using Velvilia.WaveFrontAPI;
using Xunit;
using API = Velvilia.WaveFrontAPI.WaveFrontAPI;
using Kernel = Velvilia.WaveFrontKernel.WaveFrontKernel;

namespace Velvilia.Tests
{
    /// <summary>
    /// The kernel stand-in driven through WaveFrontAPI, as 001's alignment wizard and 002's reference creator drive it.
    /// </summary>
    public class KernelTests
    {
        /// <summary>
        /// Both are replaced on every Connect, so a second SetUp in one test talks to a new kernel
        /// and a new API object.
        /// </summary>
        private API _Api;
        private Kernel _Kernel;
        /// <summary>
        /// The queue is not replaced by Connect, and xUnit makes a new class instance for each
        /// test. An event left in it from an earlier command would be taken by the next Run and
        /// fail that Run's name check.
        /// </summary>
        private readonly BlockingCollection<Tuple<string, APIStatusEventArgs>> _Events = new BlockingCollection<Tuple<string, APIStatusEventArgs>>();

        private void Connect()
        {
            _Kernel = new Kernel();
            _Api = new API(_Kernel);
            // The name travels with each event, so Run can tell whether the event it took belongs
            // to the command it just started.
            _Api.AcquireFinished += (s, e) => _Events.Add(Tuple.Create("Acquire", e));
            _Api.FilterNoiseFinished += (s, e) => _Events.Add(Tuple.Create("FilterNoise", e));
            _Api.ComputeCentroidsFinished += (s, e) => _Events.Add(Tuple.Create("Centroids", e));
            _Api.ComputeDeviationAnglesFinished += (s, e) => _Events.Add(Tuple.Create("DeviationAngles", e));
            _Api.ComputeWavefrontFinished += (s, e) => _Events.Add(Tuple.Create("Wavefront", e));
            // The reference and measurement events carry derived argument types; casting them to
            // APIStatusEventArgs lets all events share one tuple type. The reference test casts
            // back to read the result.
            _Api.ReferenceCreationOperationFinished += (s, e) => _Events.Add(Tuple.Create("Reference", (APIStatusEventArgs)e));
            _Api.PluginOperationFinished += (s, e) => _Events.Add(Tuple.Create("Plugin", e));
            _Api.GetMeasurementFinished += (s, e) => _Events.Add(Tuple.Create("Measurement", (APIStatusEventArgs)e));
        }

        // Plugins and modal settings as the alignment wizard sets them.
        private void SetUp()
        {
            Connect();
            Assert.Equal(StatusCode.Success, _Api.SetCameraPlugin("Simulated Camera").Status);
            _Api.SetNoiseFilterPlugin("Absolute");
            _Api.SetCentroidPlugin("Percent Threshold");
            _Api.SetDeviationAnglePlugin("Standard");
            _Api.SetModalWavefrontPlugin("Zernike");
            _Api.SetModalCircle(new ModalCircle { AutoCenter = true, AutoRadius = true });
            _Api.SetCoefficientOrder(4);
        }

        // Runs an asynchronous command and returns the status its one completion event carries.
        private StatusCode Run(string expectedEvent, Func<CommandStatus> command)
        {
            // The immediate status only says the command was accepted; its outcome comes with the
            // completion event. TryTake waits up to 20 s, and the value returned is the status
            // code nested in that event's arguments.
            Assert.Equal(StatusCode.Success, command().Status);
            Tuple<string, APIStatusEventArgs> e;
            Assert.True(_Events.TryTake(out e, 20000), "no " + expectedEvent + " event");
            Assert.Equal(expectedEvent, e.Item1);
            return e.Item2.Status.Status;
        }

        private WavefrontData Measure(bool modal = true, uint noiseThreshold = 50, double centroidThreshold = 12.5)
        {
            // UseNextFrame answers synchronously, so it is checked directly rather than through
            // Run.
            Assert.Equal(StatusCode.Success, Run("Acquire", () => _Api.Acquire(1)));
            Assert.Equal(StatusCode.Success, _Api.UseNextFrame().Status);
            Assert.Equal(StatusCode.Success, Run("FilterNoise", () => _Api.FilterNoise(noiseThreshold)));
            Assert.Equal(StatusCode.Success, Run("Centroids", () => _Api.ComputeCentroids(centroidThreshold)));
            Assert.Equal(StatusCode.Success, Run("DeviationAngles", () => _Api.ComputeDeviationAngles()));
            // With modal false the fit is skipped, and the first test expects the calculation's
            // modal coefficients to be empty then.
            if (modal)
                Assert.Equal(StatusCode.Success, Run("Wavefront", () => _Api.ComputeModalWavefront()));
            var data = _Api.GetCurrentCalculation();
            Assert.Equal(StatusCode.Success, data.Item1.Status);
            return data.Item2;
        }

        [Fact]
        public void MeasurementChain_FitsTheCamerasTiltAndDefocus()
        {
            SetUp();
            // These tilts and the defocus are set on the kernel's simulated camera before
            // acquiring, and AssertFitsTheCamerasWavefront later reads them back from the same
            // camera object.
            _Kernel.Camera.TiltX = 3e-4;
            _Kernel.Camera.TiltY = -2e-4;
            _Kernel.Camera.Defocus = 0.6;

            var modal = Measure().ModalWavefront;
            // After the chain each command has taken exactly its one event; the pause lets any
            // extra, late event arrive so that Assert.Empty would catch it.
            System.Threading.Thread.Sleep(200);
            Assert.Empty(_Events);
            AssertFitsTheCamerasWavefront(modal);

            // a measurement without the modal step reports no modal result
            Assert.Empty(Measure(false).ModalWavefront.Coefficients);
        }

        [Fact]
        public void MeasurementWithTheProgramsDefaultSettings_FitsTheCamerasTiltAndDefocus()
        {
            SetUp();
            var settings = new WavefrontSettingsModel();
            _Api.SetCamExposure(settings.IntegrationTime);
            _Api.SetCoefficientOrder(settings.ModalOrder);

            // Exposure, modal order and both thresholds come from the settings model's defaults;
            // NoiseThreshold is cast because FilterNoise takes a uint.
            var data = Measure(true, (uint)settings.NoiseThreshold, settings.CentroidThreshold);
            // The range 1 to Count-1 needs at least one active and at least one inactive AOI, so
            // defaults that kept every lenslet or dropped them all would fail.
            Assert.InRange(data.AOICollection.Count(a => a.Active), 1, data.AOICollection.Count - 1); // the lit lenslets only
            AssertFitsTheCamerasWavefront(data.ModalWavefront);
        }

        // W = tx x + ty y + d r^2 = R (c2 Z2 + c1 Z1 + c4 Z4) + const over the circle (OSA order, normalized terms)
        private void AssertFitsTheCamerasWavefront(ModalInfo modal)
        {
            // The fit is made about the analysis circle's centre. Writing x = cx + u, the defocus
            // d(cx + u)^2 adds 2 d cx u to the linear term, which is why the centre appears in the
            // tilt checks. With a centre at 0 and TiltX 3e-4, c2 would be 1.5e-4.
            var c = modal.AnalysisCircle;
            var camera = _Kernel.Camera;
            // Order 4 gives (4+1)(4+2)/2 = 15 coefficients.
            Assert.Equal(15, modal.Coefficients.Count);
            AssertNear((camera.TiltX + 2 * camera.Defocus * c.CenterX) / 2, modal.Coefficients[2]);
            AssertNear((camera.TiltY + 2 * camera.Defocus * c.CenterY) / 2, modal.Coefficients[1]);
            AssertNear(camera.Defocus * c.Radius / (2 * Math.Sqrt(3)), modal.Coefficients[4]);
        }

        private static void AssertNear(double expected, double actual)
        {
            // The tolerance is 3 % of |expected|. The comparison is strict, so an expected value
            // of exactly zero cannot pass.
            Assert.True(Math.Abs(actual - expected) < 0.03 * Math.Abs(expected), "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void ErrorPaths_GiveTheirStatus()
        {
            Connect();
            // Only Connect has run, so no camera plugin is set. UseNextFrame fails at once with no
            // frames, while Acquire is accepted and reports NoPluginSelected in its completion
            // event.
            Assert.Equal(StatusCode.GetNextFrame_FoundNoFrames, _Api.UseNextFrame().Status);
            Assert.Equal(StatusCode.NoPluginSelected, Run("Acquire", () => _Api.Acquire(1)));
        }

        [Fact]
        public void ReferenceFromFourSteps_SavedLoadedApplied_MeasuresFlat()
        {
            SetUp();
            _Api.SetReferencePlugin("Percent Threshold");
            var settings = new ReferenceSettings
            {
                MinIrradiance = 819, MinEnergy = 1024, BoxEnergy = 1024, CentroidThreshold = 12.5, NumberOfFrames = 2,
                RecenterAOIs = true, TrimEdgeAOIs = true, MatchLensletsToWindows = true
            };
            // Windows, centroids and adjustment are three separate commands, each finished before
            // the next one starts.
            Assert.Equal(StatusCode.Success, Run("Reference", () => _Api.CreateReferenceWindows(settings)));
            Assert.Equal(StatusCode.Success, Run("Reference", () => _Api.CreateReferenceCentroids(settings)));
            Assert.Equal(StatusCode.Success, Run("Reference", () => _Api.AdjustReference(settings)));
            // CreateReference is not run through Run because its event arguments are needed, at
            // the next lines, for the lenslet width.
            Assert.Equal(StatusCode.Success, _Api.CreateReference().Status);
            Tuple<string, APIStatusEventArgs> last;
            Assert.True(_Events.TryTake(out last, 20000));
            Assert.InRange(((ReferenceCreationEventArgs)last.Item2).Result.ReferenceInfo.AvgLensletWidth, 19.5, 20.5); // 20-pixel lenslets
            // A GUID in the name keeps this file apart from any file left by another run; finally
            // deletes it even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "kernel-test-" + Guid.NewGuid() + ".ref");
            try
            {
                Assert.Equal(StatusCode.Success, _Api.FileSave(SaveOperation.Reference, path).Status);

                // SetUp makes a new kernel, so the reference used from here on can only come from
                // the loaded file. Both applies are needed before GetReference reports it.
                SetUp();
                Assert.Equal(StatusCode.Success, _Api.FileLoad(LoadOperation.Reference, path).Status);
                Assert.Equal(StatusCode.Success, _Api.FileApply(ApplyOperation.Reference).Status);
                Assert.Equal(StatusCode.Success, _Api.FileApply(ApplyOperation.ConfigWavefrontSensor).Status);
                // The reported name is the file name alone, without its folder.
                Assert.Equal(Path.GetFileName(path), _Api.GetReference().Item2.ReferenceFileName);

                // the reference holds the camera's own wavefront, so a measurement against it is flat
                var coefficients = Measure().ModalWavefront.Coefficients;
                // Indices 1, 2 and 4 are y-tilt, x-tilt and defocus; each must be under 5e-6 in
                // absolute terms.
                Assert.All(new[] { 1, 2, 4 }, j => Assert.True(Math.Abs(coefficients[j]) < 5e-6, j + ": " + coefficients[j]));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CircleMask_MakesTwoRegions_AndAnExcludedRegionIsInactive()
        {
            SetUp();
            _Api.SetMaskControllerPlugin("Simple Mask Controller");
            double radius = 0.8e-3;
            // The radius goes in twice through the list; the inside test below treats the mask as
            // a circle of that radius about the origin.
            Assert.Equal(StatusCode.Success, _Api.AddMask(new MaskData(-1, 0, string.Empty, 0, 0, new List<double> { radius, radius })).Status);

            var regions = _Api.GetRegions().Item2;
            var space = _Api.GetReference().Item2.ImageSpace;
            // A lenslet counts as inside when the distance of its image-space centre from the
            // origin is at most the mask radius.
            Func<int, bool> inside = k => Math.Sqrt(space[k].CenterX * space[k].CenterX + space[k].CenterY * space[k].CenterY) <= radius;
            // Two regions are expected: region 1 holds only lenslets inside the circle and region
            // 0 only lenslets outside, and neither may be empty.
            Assert.Equal(2, regions.Count);
            Assert.True(regions[1].Contained.Count > 0 && regions[1].Contained.All(inside));
            Assert.True(regions[0].Contained.Count > 0 && !regions[0].Contained.Any(inside));

            // Region 0 is associated and region 1 is not. After measuring, every lenslet of region
            // 1 must be inactive, while at least one in region 0 must be active.
            _Api.SetRegionAssociation(0, true);
            _Api.SetRegionAssociation(1, false);
            var aois = Measure(false).AOICollection;
            Assert.All(regions[1].Contained, k => Assert.False(aois[k].Active));
            Assert.Contains(regions[0].Contained, k => aois[k].Active);
        }

        [Fact]
        public void Image_SavedLoadedApplied_IsTheCurrentRawFrame_AndAMissingFileFails()
        {
            SetUp();
            // Pixels of the first raw frame of an unfitted measurement; the saved image is
            // compared against them.
            var pixels = Measure(false).RawFrames[0].Pixels;
            string path = Path.Combine(Path.GetTempPath(), "kernel-test-" + Guid.NewGuid() + ".bsf");
            try
            {
                Assert.Equal(StatusCode.Success, _Api.FileSave(SaveOperation.Image, path).Status);
                // Clearing the frames means the frame that UseNextFrame makes current can only
                // come from the loaded file.
                _Api.ClearAllFrames();
                Assert.Equal(StatusCode.Success, _Api.FileLoad(LoadOperation.ImageFile, path).Status);
                Assert.Equal(StatusCode.Success, _Api.FileApply(ApplyOperation.RawFrame).Status);
                Assert.Equal(StatusCode.Success, _Api.UseNextFrame().Status);
                Assert.Equal(pixels, _Api.GetCurrentCalculation().Item2.RawFrames[0].Pixels);
            }
            finally
            {
                File.Delete(path);
            }
            // The file was deleted in finally, so loading the same path now fails with
            // FileIOFailure rather than throwing.
            Assert.Equal(StatusCode.FileIOFailure, _Api.FileLoad(LoadOperation.ImageFile, path).Status);
        }
    }
}
