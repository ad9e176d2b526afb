/*
 * Builds a real measurement through the WavefrontClient singleton and checks the graph data that
 * the main window's view model derives from it. Measure picks the first camera plugin and format,
 * acquires, runs the processing chain with the settings model's default plugins and copies the
 * current measurement into a WavefrontDataModel. NewGraphData makes a GraphDataModel without
 * running its constructor. Because the client is shared with other test classes, these tests rely
 * on the assembly-wide one-at-a-time run.
 */
using System.Runtime.Serialization;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.ViewModel;
using Velvilia.WavefrontToolkit.Graphing;
using Xunit;

namespace Velvilia.Tests
{
    /// <summary>
    /// The main window's result handling: what the view model does with a finished measurement.
    /// MeasurementProcess needs a UIStateModel (WPF brushes), which Mono cannot load, so the measurement
    /// runs the client calls of GetMeasurementTask directly, with the settings' default plugins.
    /// </summary>
    public class MainWindowJobsTests
    {
        private static WavefrontDataModel Measure()
        {
            // Instance is shared, so the camera plugin chosen here replaces whatever an earlier
            // test set.
            var client = WavefrontClient.Instance;
            var settings = new WavefrontSettingsModel();
            // Index 0 throws if the client offers no plugins or no formats.
            string camera = client.GetCameraPlugins()[0];
            client.SetCameraPlugin(camera);
            string format = client.GetCameraFormats()[0];
            client.DisableAveraging();
            client.ClearUnprocessedBuffer();
            client.AcquireImages(camera, format, 1, 10);
            client.UseNextFrame();
            client.FilterNoise(settings.NoisePlugin, (uint)settings.NoiseThreshold);
            client.ComputeCentroids(settings.CentroidPlugin, settings.CentroidThreshold);
            client.ComputeDeviationAngles(settings.DeviationAnglePlugin);
            client.ComputeModalWavefront(settings.ModalWavefrontPlugin, 4, 0, 0, 0, 0, true, true);
            client.ComputeZonalWavefront(settings.ZonalWavefrontPlugin, false);

            var data = new WavefrontDataModel();
            // CopyData also takes the settings model, the same one whose plugins were used above.
            data.CopyData(client.GetCurrentMeasurement(), settings);
            return data;
        }

        // The constructor loads the colour table into WPF brushes; the Create* methods use none of it.
        private static GraphDataModel NewGraphData()
        {
            // No constructor runs, so every field starts at null or zero, and a Create method must
            // set everything it later reads.
            return (GraphDataModel)FormatterServices.GetUninitializedObject(typeof(GraphDataModel));
        }

        [Fact]
        public void ReScaleDVA_ScalesTheDeviationVectorsFromTheSameStart()
        {
            WavefrontDataModel data = Measure();
            GraphDataModel graph = NewGraphData();

            // The same data is graphed at scale 1.0 and then 2.0.
            graph.CreateDeviationData(data, 1.0);
            Vector2GraphData one = graph.DeviationData;
            graph.CreateDeviationData(data, 2.0);
            Vector2GraphData two = graph.DeviationData;

            // First throws unless some active AOI has a nonzero x deviation angle; that AOI's
            // vector is then expected to have a nonzero length.
            int i = data.AOICollection.IndexOf(System.Linq.Enumerable.First(data.AOICollection, aoi => aoi.Active && aoi.DevAngle.AngleX != 0));
            Assert.Equal(one[i].X1, two[i].X1);
            Assert.Equal(one[i].Y1, two[i].Y1);
            Assert.True(one[i].Length > 0);
            // Only the length scales: at scale 2 it doubles, to 9 decimal places, while the start
            // point stays the same.
            Assert.Equal(2 * one[i].Length, two[i].Length, 9);
        }

        [Fact]
        public void ModalMap_HasThePeakToValleyOfTheZonalMapOfTheSameMeasurement()
        {
            WavefrontDataModel data = Measure();
            GraphDataModel graph = NewGraphData();

            // The zonal graph is built first, and the view model's static method then fills the
            // modal graph from the same data.
            graph.CreateZonalGraphData(data);
            MainWindowViewModel.CreateModalGraphData(graph, data);

            Assert.Equal(data.NumLensletsX, (uint)graph.ModalWavefront.SamplesX);
            Assert.True(graph.ZonalPeakToValley > 0);
            // Both peak-to-valley values are nullable; the modal one must lie within ±20 % of the
            // zonal one.
            Assert.InRange(graph.ModalPeakToValley.Value, 0.8 * graph.ZonalPeakToValley.Value, 1.2 * graph.ZonalPeakToValley.Value);
        }
    }
}
