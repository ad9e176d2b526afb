/*
 * Runs the shared WavefrontClient instance through the same steps a measurement uses and checks
 * the results it exposes afterwards. MeasureCentroids selects the first camera and format, turns
 * averaging off, clears the unprocessed buffer, acquires, then filters noise and computes
 * centroids; the tests add their own steps around it. Because every test uses
 * WavefrontClient.Instance, camera, reference and frames set by one test can still be in place for
 * the next. The last test clears the buffer first so the noise filter has no frame and fails.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.WaveFrontAPI;
using Velvilia.WaveFrontAPI.Enums;
using Xunit;

namespace Velvilia.Tests
{
    public class WavefrontClientTests
    {
        // A measurement's first steps as MeasurementProcess calls them, on the first camera; returns the camera and its format.
        private static string[] MeasureCentroids(WavefrontClient client)
        {
            // Index 0 is taken without a check, so an empty plugin or format list throws here,
            // before any client state changes.
            string camera = client.GetCameraPlugins()[0];
            client.SetCameraPlugin(camera);
            string format = client.GetCameraFormats()[0];
            client.DisableAveraging();
            client.ClearUnprocessedBuffer();

            client.AcquireImages(camera, format, 1, 10);
            client.UseNextFrame();
            client.FilterNoise("Absolute", 50);
            client.ComputeCentroids("Percent Threshold", 12.5);
            // The camera and format are returned so a caller can restart acquisition on the same
            // pair, as the live-frame test does.
            return new[] { camera, format };
        }

        [Fact]
        public void MeasurementRunsStepByStepAsMeasurementProcessCallsIt()
        {
            var client = WavefrontClient.Instance;
            string referencePath = Path.Combine(Path.GetTempPath(), "WavefrontClientTests.ref");
            // Saving the service's current reference to a temp file and loading it back gives
            // LoadReference a file known to be valid.
            client.Service.FileSave(SaveOperation.Reference, referencePath);
            client.LoadReference(referencePath);
            MeasureCentroids(client);
            client.ComputeDeviationAngles("Standard");
            client.ComputeModalWavefront("Zernike", 4, 0, 0, 0, 0, true, true);
            // Averaging was disabled inside MeasureCentroids, so this is expected to report true
            // once a single measurement is done.
            Assert.True(client.CheckAveragingComplete());
            WavefrontData data = client.GetCurrentMeasurement();

            WavefrontSensor wfs = client.GetWavefrontSensor();
            // One AOI is expected per lenslet, e.g. a 10 × 8 grid gives 80 AOIs, whether or not
            // each is active.
            Assert.Equal((int)(wfs.NumLensletsX * wfs.NumLensletsY), data.AOICollection.Count);
            Assert.Contains(data.AOICollection, aoi => aoi.Active);
            // With averaging off, the measurement should hold exactly one raw frame.
            Assert.Single(data.RawFrames);
            Assert.NotEmpty(data.ModalWavefront.Coefficients);
        }

        [Fact]
        public void LiveFramesLeaveTheMeasurementsFrames()
        {
            var client = WavefrontClient.Instance;
            string[] camera = MeasureCentroids(client);
            WavefrontData measured = client.GetCurrentMeasurement(true);

            client.StartRawFrameThread(camera[0], camera[1], 10);
            // Waits up to 10 seconds until the live thread's frame number is more than 3 past the
            // measured frame; the null check comes first because there may be no live frame yet.
            Assert.True(SpinWait.SpinUntil(() => client.GetCurrentRawFrame() != null
                && client.GetCurrentRawFrame().TimeStamp.FrameNumber > measured.RawFrames[0].TimeStamp.FrameNumber + 3, 10000));
            client.StopRawFrameThread();
            // The measurement keeps its own frame while live frames arrive.
            Assert.Equal(measured.RawFrames[0].TimeStamp.FrameNumber, client.GetCurrentMeasurement(true).RawFrames[0].TimeStamp.FrameNumber);

            // Recalculate re-selects frame 0
            client.FilterNoise("Absolute", 50, 0);
            client.ComputeCentroids("Percent Threshold", 12.5, 0);
            // Recomputing on frame 0 must give the same centroid X positions in the same AOI order
            // as the first run.
            Assert.Equal(measured.AOICollection.Select(a => a.Centroid.CenterX), client.GetCurrentMeasurement(true).AOICollection.Select(a => a.Centroid.CenterX));
        }

        [Fact]
        public void FileMeasuredWithTheStartUpReferenceLoadsAndIsAnalysed()
        {
            // A separate kernel is driven directly, bypassing the client, only to write a centroid
            // file for the client to load.
            var kernel = new Velvilia.WaveFrontKernel.WaveFrontKernel();
            kernel.SetPlugin(PluginCategory.Camera, "Simulated Camera");
            kernel.SetPlugin(PluginCategory.NoiseFilter, "Absolute");
            kernel.SetPlugin(PluginCategory.Centroid, "Percent Threshold");
            kernel.Acquire(1);
            kernel.UseNextFrame();
            kernel.FilterNoise(50);
            kernel.ComputeCentroids(12.5);
            // A random name keeps repeated or parallel runs from sharing the file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cen");
            Assert.Equal(StatusCode.Success, kernel.FileSave(SaveOperation.Centroid, path));

            // as the main window loads a centroid file and analyses it
            var client = WavefrontClient.Instance;
            Assert.Equal(StatusCode.Success, client.Service.FileLoad(LoadOperation.LoadCentroids, path).Status);
            // The reference is looked up from the centroid file's directory; the call returns
            // whether one was loaded.
            Assert.True(client.LoadReferenceForFile(Path.GetDirectoryName(path)));
            client.ApplyReferenceForFile();
            Assert.Equal(StatusCode.Success, client.Service.FileApply(ApplyOperation.ApplyCentroids).Status);
            client.ComputeDeviationAngles("Standard");
            Assert.Contains(client.GetCurrentMeasurement(true).AOICollection, aoi => aoi.Active);
            File.Delete(path);
        }

        [Fact]
        public void FailingStepThrowsWavefrontAPIException()
        {
            var client = WavefrontClient.Instance;
            // Emptying the buffer leaves no frame, so the next step has nothing to use.
            client.ClearUnprocessedBuffer();

            // No frame to filter: the kernel's failure comes back through the completion event.
            Assert.Throws<WavefrontAPIException>(() => client.FilterNoise("Absolute", 50));
        }
    }
}
