using System.IO;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.WaveFrontAPI;
using Xunit;

namespace Velvilia.Tests
{
    public class WavefrontClientTests
    {
        [Fact]
        public void MeasurementRunsStepByStepAsMeasurementProcessCallsIt()
        {
            var client = WavefrontClient.Instance;
            string referencePath = Path.Combine(Path.GetTempPath(), "WavefrontClientTests.ref");
            client.Service.FileSave(SaveOperation.Reference, referencePath);
            client.LoadReference(referencePath);
            string camera = client.GetCameraPlugins()[0];
            client.SetCameraPlugin(camera);
            string format = client.GetCameraFormats()[0];
            client.DisableAveraging();
            client.ClearUnprocessedBuffer();

            client.AcquireImages(camera, format, 1, 10);
            client.UseNextFrame();
            client.FilterNoise("Absolute", 50);
            client.ComputeCentroids("Percent Threshold", 12.5);
            client.ComputeDeviationAngles("Standard");
            client.ComputeModalWavefront("Zernike", 4, 0, 0, 0, 0, true, true);
            Assert.True(client.CheckAveragingComplete());
            WavefrontData data = client.GetCurrentMeasurement();

            WavefrontSensor wfs = client.GetWavefrontSensor();
            Assert.Equal((int)(wfs.NumLensletsX * wfs.NumLensletsY), data.AOICollection.Count);
            Assert.Contains(data.AOICollection, aoi => aoi.Active);
            Assert.Single(data.RawFrames);
            Assert.NotEmpty(data.ModalWavefront.Coefficients);
        }

        [Fact]
        public void FailingStepThrowsWavefrontAPIException()
        {
            var client = WavefrontClient.Instance;
            client.ClearUnprocessedBuffer();

            // No frame to filter: the kernel's failure comes back through the completion event.
            Assert.Throws<WavefrontAPIException>(() => client.FilterNoise("Absolute", 50));
        }
    }
}
