using Velvilia.AlignmentWizard.Models;
using Velvilia.WaveFrontAPI;
using Xunit;
using API = Velvilia.WaveFrontAPI.WaveFrontAPI;
using Kernel = Velvilia.WaveFrontKernel.WaveFrontKernel;

namespace Velvilia.Tests
{
    /// <summary>
    /// 001's alignment wizard as far as it runs under Mono: its models over WaveFrontAPI with the kernel stand-in.
    /// AlignmentViewModel (its fields hold UserControls) and ApertureCenteringModel (a Brush) need
    /// PresentationFramework/PresentationCore, which Mono lacks; their paths are checked by reading.
    /// </summary>
    public class AlignmentTests
    {
        [Fact]
        public void ExposureSetInTheLightLevelsStepReachesTheCamera()
        {
            var api = new API(new Kernel());
            Assert.Equal(StatusCode.Success, api.SetCameraPlugin("Simulated Camera").Status);
            // as AlignmentViewModel joins it (_ElMo.API = wfAPI); the step's exposure box binds ElMo.IntegrationTime
            var levels = new LightLevelModel { API = api };

            levels.IntegrationTime = 2.5;

            Assert.Equal(2.5, api.GetCamConfig().Item2.Exposure);
        }
    }
}
