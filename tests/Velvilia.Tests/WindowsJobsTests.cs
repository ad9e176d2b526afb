/*
 * The jobs of 002's file, mask and transform windows that run under Mono. The public entries
 * (IOStateModel.SaveAs, the wizard's NextCommand) also reach WPF (MessageReporting, SystemCommands),
 * which Mono lacks, so these tests call the private steps that the entries run. MaskStateModel and
 * MaskViewModel do not load under Mono (BitmapSource fields), so the mask setup is checked by reading.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Enums;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.ViewModel;
using Velvilia.WaveFrontAPI;
using Xunit;

namespace Velvilia.Tests
{
    public class WindowsJobsTests
    {
        /// <summary>
        /// Invokes IOStateModel's private SaveAsData through reflection with the model's own
        /// SaveAsFileName, so the save runs without the public entry's WPF calls.
        /// </summary>
        private static void SaveAsData(IOStateModel io)
        {
            try
            {
                typeof(IOStateModel).GetMethod("SaveAsData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(io, new object[] { io.SaveAsFileName });
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps a thrown exception in TargetInvocationException; rethrowing the
                // inner one lets Assert.Throws see the WavefrontAPIException itself.
                throw e.InnerException;
            }
        }

        [Fact]
        public void SaveAsWritesOneFilePerTickedOutput()
        {
            // Makes one centroid measurement, with the same steps as
            // WavefrontClientTests.MeasureCentroids, so there is data to save.
            var client = WavefrontClient.Instance;
            string camera = client.GetCameraPlugins()[0];
            client.SetCameraPlugin(camera);
            client.DisableAveraging();
            client.ClearUnprocessedBuffer();
            client.AcquireImages(camera, client.GetCameraFormats()[0], 1, 10);
            client.UseNextFrame();
            client.FilterNoise("Absolute", 50);
            client.ComputeCentroids("Percent Threshold", 12.5);

            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // Only the image and centroid outputs are ticked, so the folder should end up with
            // exactly those two files.
            SaveAsData(new IOStateModel { SaveDirectory = dir, SaveAsFileName = "m", SaveAsImage = true, SaveAsCentroids = true });

            // Both lists are sorted before comparing, so the order the files are written in does
            // not matter.
            Assert.Equal(new[] { "m" + FileIOResources.CentroidFileExtension, "m" + FileIOResources.ImageFileExtension }.OrderBy(f => f),
                         Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SaveAsRefusesAnEmptyDirectoryOrName()
        {
            var noDirectory = Assert.Throws<WavefrontAPIException>(() => SaveAsData(new IOStateModel { SaveDirectory = "", SaveAsFileName = "m", SaveAsImage = true }));
            Assert.Equal(FileIOResources.BadDirectoryException, noDirectory.Message);
            // SaveDirectory keeps its default value, and only the file-name error is expected.
            var noName = Assert.Throws<WavefrontAPIException>(() => SaveAsData(new IOStateModel { SaveAsFileName = "", SaveAsImage = true }));
            Assert.Equal(FileIOResources.BadFileNameException, noName.Message);
        }

        [Fact]
        public void EdgeChoicesGiveTheCalculatedTransform()
        {
            var vm = new ImageTransformViewModel();
            // Choosing Top in step 1 and then Right in step 2 is expected to give RotRightSwapYes.
            vm.TransformModel.Step1Selection = EdgeEnum.Top;
            vm.TransformModel.Step2Selection = EdgeEnum.Right;
            // CalculateTransform is private, so it is called through reflection, as the wizard's
            // NextCommand would run it.
            typeof(ImageTransformViewModel).GetMethod("CalculateTransform", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            Assert.Equal(TransformEnum.RotRightSwapYes, vm.TransformModel.CalculatedTransform);
            // The calculated transform also becomes the selected one, and step 3's text is built
            // from it.
            Assert.Equal(TransformEnum.RotRightSwapYes, vm.TransformModel.SelectedTransform);
            Assert.Equal(string.Format(ImageTransformResources.Step3Text, TransformEnum.RotRightSwapYes), vm.TransformModel.Step3Text);
        }
    }
}
