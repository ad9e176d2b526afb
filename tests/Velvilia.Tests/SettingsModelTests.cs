/*
 * Round-trips the two settings models through SaveSettings and LoadSettings, and checks that
 * setting an integration time reaches the camera through the shared client. It also checks that
 * SnapShot restores a subclass while skipping indexers, and that loading a missing file throws the
 * program's IO exception. NewFile names a file inside a random folder that has not been created,
 * so a loaded file exists only if SaveSettings wrote it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Exceptions;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Utility;
using Xunit;

namespace Velvilia.Tests
{
    /// <summary>
    /// 002's settings files: what SaveSettings writes, LoadSettings gives back.
    /// </summary>
    public class SettingsModelTests
    {
        private static string NewFile()
        {
            // GetRandomFileName only makes up a name; nothing is created, so an unsaved path is
            // always missing.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.xml");
        }

        // SaveSettings writes the file, then grants everyone access to it; Mono has no file ACLs.
        private static void Save(Action save)
        {
            // Only PlatformNotSupportedException is swallowed; any other failure of the save still
            // fails the test.
            try { save(); }
            catch (PlatformNotSupportedException) { }
        }

        [Fact]
        public void WavefrontSettings_SurviveSaveAndLoad()
        {
            string file = NewFile();
            WavefrontSettingsModel settings = new WavefrontSettingsModel { NoiseThreshold = 42, ModalOrder = 7, CentroidPlugin = "Centroid X", UseZonalReconstruction = true, ModalCircleRadiusMM = 2.5 };

            Save(() => settings.SaveSettings(file));
            WavefrontSettingsModel loaded = WavefrontSettingsModel.LoadSettings(file);

            Assert.Equal(42, loaded.NoiseThreshold);
            // ModalOrder is unsigned, hence the 7u.
            Assert.Equal(7u, loaded.ModalOrder);
            Assert.Equal("Centroid X", loaded.CentroidPlugin);
            Assert.True(loaded.UseZonalReconstruction);
            Assert.Equal(2.5, loaded.ModalCircleRadiusMM);
        }

        [Fact]
        public void IOState_SurvivesSaveAndLoad()
        {
            string file = NewFile();
            // The save directory holds a space and a slash, and it must come back unchanged.
            IOStateModel state = new IOStateModel { EnableAutoSaveData = true, SaveDirectory = "/data/run 1", FileName = "shot", SaveImage = false };

            Save(() => state.SaveSettings(file));
            IOStateModel loaded = IOStateModel.LoadSettings(file);

            Assert.True(loaded.EnableAutoSaveData);
            Assert.Equal("/data/run 1", loaded.SaveDirectory);
            Assert.Equal("shot", loaded.FileName);
            Assert.False(loaded.SaveImage);
        }

        [Fact]
        public void IntegrationTime_ReachesTheCameraAsItIsSet()
        {
            // The singleton is shared with other test classes; its first camera plugin is selected
            // here.
            var client = WavefrontClient.Instance;
            client.SetCameraPlugin(client.GetCameraPlugins()[0]);

            // A new model is neither saved nor loaded: setting the property alone must send the
            // exposure to the camera.
            new WavefrontSettingsModel().IntegrationTime = 7.25;

            Assert.Equal(7.25, client.Service.GetCamConfig().Item2.Exposure);
        }

        /// <summary>
        /// Note exists only on the subclass, so a snapshot typed as IOStateModel restores it only
        /// if it captures the properties of the runtime type.
        /// </summary>
        private class NotedState : IOStateModel
        {
            public string Note { get; set; }
        }

        [Fact]
        public void SnapShot_RestoresASubclassAndSkipsIndexers()
        {
            var state = new NotedState { FileName = "shot", Note = "first" };
            var snapshot = new SnapShot<IOStateModel>(state);
            state.FileName = "other";
            state.Note = "second";
            snapshot.Restore();
            Assert.Equal("shot", state.FileName);
            Assert.Equal("first", state.Note);

            // List<int> has an indexer property; the snapshot must skip it, since reading it needs
            // an index, and still restore Capacity.
            var list = new List<int> { 1, 2 };
            var listSnapshot = new SnapShot<List<int>>(list);
            int capacity = list.Capacity;
            list.Capacity = 10;
            listSnapshot.Restore();
            Assert.Equal(capacity, list.Capacity);
        }

        [Fact]
        public void LoadSettings_OfAMissingFile_ThrowsCLASNXIOException()
        {
            // Each model is asked for a file in a folder that was never created.
            Assert.Throws<CLASNXIOException>(() => WavefrontSettingsModel.LoadSettings(NewFile()));
            Assert.Throws<CLASNXIOException>(() => IOStateModel.LoadSettings(NewFile()));
        }
    }
}
