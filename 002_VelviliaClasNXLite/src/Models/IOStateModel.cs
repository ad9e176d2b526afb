/*
 * Keeps the file-saving settings for two save paths and carries them out against the wavefront
 * service. One name and set of flags drive the automatic save: AutoSaveData stamps the base name
 * with the current time, and SaveData writes one file per enabled data kind into SaveDirectory. A
 * separate name and set of flags drive the one-off Save As, which checks its inputs first and
 * shows errors in a message box. Both paths pass each kind to service.FileSave and turn a failed
 * status into an exception through CheckForSuccessAndThrowError. The whole object is also written
 * to and read from an XML settings file, and BeginEdit, CancelEdit and EndEdit let an edit be
 * rolled back to a snapshot.
 */
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Exceptions;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.Utility;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// This class holds most recently loaded directories of different file types.
    /// The information of other file save settings are used by the measurement thread when saving automatically.
    /// </summary>
    public class IOStateModel : NotificationObject, IEditableObject
    {
        #region Members

        /// <summary>
        /// Master switch read by AutoSaveData; the constructor does not set it, so a new instance
        /// starts with automatic saving off.
        /// </summary>
        private bool _EnableAutoSaveData;
        private string _SaveDirectory;
        /// <summary>
        /// Base name for automatic saves; AutoSaveData appends the current time to it, so saves
        /// made at different times get different names.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Per-kind flags for the automatic save; the constructor turns all seven on.
        /// </summary>
        private bool _SaveImage,
                     _SaveCentroids,
                     _SaveDeviationAngles,
                     _SaveSecondMoments,
                     _SaveCoefficients,
                     _SaveModalWavefront,
                     _SaveZonalWavefront;

        /// <summary>
        /// Name and flags for Save As, kept apart from the automatic settings; the flags start
        /// false, so Save As writes nothing until at least one is set.
        /// </summary>
        private string _SaveAsFileName;
        private bool _SaveAsImage,
                     _SaveAsCentroids,
                     _SaveAsDeviationAngles,
                     _SaveAsSecondMoments,
                     _SaveAsCoefficients,
                     _SaveAsModalWavefront,
                     _SaveAsZonalWavefront;

        /// <summary>
        /// True from BeginEdit until the matching EndEdit or CancelEdit; it makes repeated
        /// BeginEdit calls keep the first snapshot.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// State captured at BeginEdit and restored by CancelEdit; it is null whenever no edit is
        /// open.
        /// </summary>
        private SnapShot<IOStateModel> _backup;

        #endregion Members

        /// <summary>
        /// These defaults also apply to a file read by LoadSettings that lacks an element, because
        /// XmlSerializer builds the object with this constructor before it fills in the values
        /// found in the XML.
        /// </summary>
        public IOStateModel()
        {
            SaveDirectory = FileIOResources.DefaultSaveDirectory;
            MostRecentLoadedDirectory = SaveDirectory;
            MostRecentLoadedReferenceDirectory = FileIOResources.DefaultReferenceDirectory;
            SaveImage = true;
            SaveCentroids = true;
            SaveSecondMoments = true;
            SaveDeviationAngles = true;
            SaveModalWavefront = true;
            SaveZonalWavefront = true;
            SaveCoefficients = true;
        }

        public bool EnableAutoSaveData
        {
            get { return _EnableAutoSaveData; }
            set { NotifyIfModified(ref _EnableAutoSaveData, value); }
        }
        public string SaveDirectory
        {
            get { return _SaveDirectory; }
            set { NotifyIfModified(ref _SaveDirectory, value); }
        }
        public string FileName
        {
            get { return _FileName; }
            set { NotifyIfModified(ref _FileName, value); }
        }
        public bool SaveImage
        {
            get { return _SaveImage; }
            set { NotifyIfModified(ref _SaveImage, value); }
        }
        public bool SaveCentroids
        {
            get { return _SaveCentroids; }
            set { NotifyIfModified(ref _SaveCentroids, value); }
        }
        public bool SaveDeviationAngles
        {
            get { return _SaveDeviationAngles; }
            set { NotifyIfModified(ref _SaveDeviationAngles, value); }
        }
        public bool SaveSecondMoments
        {
            get { return _SaveSecondMoments; }
            set { NotifyIfModified(ref _SaveSecondMoments, value); }
        }
        public bool SaveCoefficients
        {
            get { return _SaveCoefficients; }
            set { NotifyIfModified(ref _SaveCoefficients, value); }
        }

        public bool SaveModalWavefront
        {
            get { return _SaveModalWavefront; }
            set { NotifyIfModified(ref _SaveModalWavefront, value); }
        }

        public bool SaveZonalWavefront
        {
            get { return _SaveZonalWavefront; }
            set { NotifyIfModified(ref _SaveZonalWavefront, value); }
        }

        /// <summary>
        /// These two are plain auto-properties, so unlike the others they do not go through
        /// NotifyIfModified; being public read/write, they are still written to the settings XML.
        /// </summary>
        public string MostRecentLoadedReferenceDirectory { get; set; }
        public string MostRecentLoadedDirectory { get; set; }

        // "Save As" properties
        public string SaveAsFileName
        {
            get { return _SaveAsFileName; }
            set { NotifyIfModified(ref _SaveAsFileName, value); }
        }
        public bool SaveAsImage
        {
            get { return _SaveAsImage; }
            set { NotifyIfModified(ref _SaveAsImage, value); }
        }
        public bool SaveAsCentroids
        {
            get { return _SaveAsCentroids; }
            set { NotifyIfModified(ref _SaveAsCentroids, value); }
        }
        public bool SaveAsDeviationAngles
        {
            get { return _SaveAsDeviationAngles; }
            set { NotifyIfModified(ref _SaveAsDeviationAngles, value); }
        }
        public bool SaveAsSecondMoments
        {
            get { return _SaveAsSecondMoments; }
            set { NotifyIfModified(ref _SaveAsSecondMoments, value); }
        }
        public bool SaveAsCoefficients
        {
            get { return _SaveAsCoefficients; }
            set { NotifyIfModified(ref _SaveAsCoefficients, value); }
        }

        public bool SaveAsModalWavefront
        {
            get { return _SaveAsModalWavefront; }
            set { NotifyIfModified(ref _SaveAsModalWavefront, value); }
        }

        public bool SaveAsZonalWavefront
        {
            get { return _SaveAsZonalWavefront; }
            set { NotifyIfModified(ref _SaveAsZonalWavefront, value); }
        }

        /// <summary>
        /// Runs Save As with the current SaveAsFileName and returns true on success, clearing the
        /// name so the next Save As needs a new one. Any exception, including the input checks in
        /// SaveAsData, is shown in a modal message box and gives false; files written before the
        /// failing one stay on disk and the name is kept.
        /// </summary>
        public bool SaveAs()
        {
            bool result = true;
            try
            {
                SaveAsData(SaveAsFileName);

                SaveAsFileName = string.Empty;
            }
            catch (Exception ex)
            {
                MessageReporting.ShowModalMessageBox(ex.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Does nothing unless EnableAutoSaveData is set. Exceptions from the first three file
        /// kinds in SaveData are not caught here and reach the caller.
        /// </summary>
        public void AutoSaveData()
        {
            if (EnableAutoSaveData)
            {
                // The name is FileName followed by the current local time, formatted with the
                // resource timestamp format.
                string saveFileName = FileName + DateTime.Now.ToString(FileIOResources.AutoSaveTimeStampFormat);
                SaveData(saveFileName);
            }
        }

        private void SaveData(string fileName)
        {
            // With the fake service it returns without writing anything and without raising an
            // error, unlike SaveAsData, which throws in that case.
            if (WavefrontClient.Instance.UseFakeService) return;

            WaveFrontAPI.WaveFrontAPI service = WavefrontClient.Instance.Service;
            // Built by plain concatenation with a backslash rather than Path.Combine, so
            // SaveDirectory is used exactly as given.
            string saveFileNameWithoutExtension = SaveDirectory + "\\" + fileName;
            // Image, centroid and deviation-angle failures are not caught here: the first failure
            // throws out of SaveData, and the kinds after it are not attempted.
            if (SaveImage)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Image, saveFileNameWithoutExtension + FileIOResources.ImageFileExtension));
            if (SaveCentroids)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Centroid, saveFileNameWithoutExtension + FileIOResources.CentroidFileExtension));
            if (SaveDeviationAngles)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.DeviationAngle, saveFileNameWithoutExtension + FileIOResources.DeviationAngleFileExtension));

            // The remaining four kinds each have their own try block that discards the exception,
            // so a failure in one neither stops the others nor reaches the caller.
            if (SaveModalWavefront)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.FreeformCoefficient, saveFileNameWithoutExtension + FileIOResources.ModalWavefrontFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveZonalWavefront)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.ZonalWavefront, saveFileNameWithoutExtension + FileIOResources.ZonalFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveCoefficients)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Coefficient, saveFileNameWithoutExtension + FileIOResources.ZernikeCoefficientFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveSecondMoments)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.SecondMoment, saveFileNameWithoutExtension + FileIOResources.SecondMomentFileExtension));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as SaveData but uses the SaveAs flags. It checks its inputs
        /// first: an empty directory, an empty file name or the fake service each throw before any
        /// file is written.
        /// </summary>
        private void SaveAsData(string fileName)
        {
            if (string.IsNullOrEmpty(SaveDirectory))
                throw new WavefrontAPIException(FileIOResources.BadDirectoryException);
            if (string.IsNullOrEmpty(fileName))
                throw new WavefrontAPIException(FileIOResources.BadFileNameException);
            if (WavefrontClient.Instance.UseFakeService)
                throw new WavefrontAPIException(FileIOResources.BadServiceException);

            WaveFrontAPI.WaveFrontAPI service = WavefrontClient.Instance.Service;
            // Path.Combine adds a separator only when one is needed, and a rooted fileName
            // replaces the directory. For example, directory C:\data and name run1 give
            // C:\data\run1, and the extension is then appended to that.
            string saveFileName = Path.Combine(SaveDirectory, fileName);
            // As in SaveData, only these first three kinds let a failure end the save and pass the
            // error on to SaveAs.
            if (SaveAsImage)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Image, saveFileName + FileIOResources.ImageFileExtension));
            if (SaveAsCentroids)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Centroid, saveFileName + FileIOResources.CentroidFileExtension));
            if (SaveAsDeviationAngles)
                CheckForSuccessAndThrowError(service.FileSave(SaveOperation.DeviationAngle, saveFileName + FileIOResources.DeviationAngleFileExtension));

            if (SaveAsModalWavefront)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.FreeformCoefficient, saveFileName + FileIOResources.ModalWavefrontFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveAsZonalWavefront)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.ZonalWavefront, saveFileName + FileIOResources.ZonalFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveAsCoefficients)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.Coefficient, saveFileName + FileIOResources.ZernikeCoefficientFileExtension));
                }
                catch (Exception)
                {
                }
            }

            if (SaveAsSecondMoments)
            {
                try
                {
                    CheckForSuccessAndThrowError(service.FileSave(SaveOperation.SecondMoment, saveFileName + FileIOResources.SecondMomentFileExtension));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns on the automatic-save flag whose extension equals the given one, using an exact,
        /// case-sensitive string comparison. It only ever sets flags to true, and an extension that
        /// matches none of the listed resources changes nothing.
        /// </summary>
        private void EnableFileByExtension(string extension)
        {
            if (extension == FileIOResources.ImageFileExtension) SaveImage = true;
            else if (extension == FileIOResources.DeviationAngleFileExtension) SaveDeviationAngles = true;
            else if (extension == FileIOResources.SecondMomentFileExtension) SaveSecondMoments = true;
            else if (extension == FileIOResources.CentroidFileExtension) SaveCentroids = true;
            else if (extension == FileIOResources.ZernikeCoefficientFileExtension) SaveCoefficients = true;
            else if (extension == FileIOResources.ModalWavefrontFileExtension) SaveModalWavefront = true;
        }

        /// <summary>
        /// Converts a service status into an exception. Success returns quietly, WouldBlock becomes
        /// the timeout message, and any other code becomes the service error text filled in with
        /// the backend status and the status string.
        /// </summary>
        private void CheckForSuccessAndThrowError(CommandStatus result)
        {
            if (result.Status != StatusCode.Success)
            {
                string errorMsg = string.Empty;
                if (result.Status == StatusCode.WouldBlock)
                {
                    errorMsg = ApplicationResources.TimeoutError;
                }
                else
                {
                    errorMsg = string.Format(ApplicationResources.ServiceError, result.BackendStatus, result.StatusString);
                }
                throw new WavefrontAPIException(errorMsg);
            }
        }

        #region IEditableObject

        /// <summary>
        /// Takes a snapshot only on the first call, so nested BeginEdit calls all roll back to the
        /// state before the outermost one.
        /// </summary>
        public void BeginEdit()
        {
            if (!_editing)
            {
                _backup = new SnapShot<IOStateModel>(this);
                _editing = true;
            }
        }

        /// <summary>
        /// Does nothing when no edit is open; otherwise it puts the snapshot back and closes the
        /// edit.
        /// </summary>
        public void CancelEdit()
        {
            if (_editing)
            {
                _backup.Restore();
                _backup = null;
                _editing = false;
            }
        }

        /// <summary>
        /// Keeps the current values by dropping the snapshot without restoring it.
        /// </summary>
        public void EndEdit()
        {
            if (_editing)
            {
                _backup = null;
                _editing = false;
            }
        }

        #endregion IEditableObject

        /// <summary>
        /// Writes the public read/write properties of this class to fileLocation as XML, replacing
        /// any existing file. The parent folder is created first if it does not exist, and private
        /// fields such as the edit snapshot are left out.
        /// </summary>
        public void SaveSettings(string fileLocation)
        {
            if (!Directory.Exists(Path.GetDirectoryName(fileLocation)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileLocation));
            }

            // FromTypes returns one serializer per type passed in, so index zero is the serializer
            // for IOStateModel.
            XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(IOStateModel) })[0];

            using (StreamWriter streamWriter = new StreamWriter(fileLocation, false))
            {
                serializer.Serialize(streamWriter, this);
            }

            // After writing, an allow rule granting read access to the world SID (Everyone) is
            // added to the access list of fileLocation. The inherit flags combined with
            // NoPropagateInherit limit inheritance to immediate children.
            DirectoryInfo info = new DirectoryInfo(fileLocation);
            DirectorySecurity security = info.GetAccessControl();

            IdentityReference world = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            security.AddAccessRule(new FileSystemAccessRule(world, FileSystemRights.Read,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.NoPropagateInherit, AccessControlType.Allow));

            info.SetAccessControl(security);
        }

        /// <summary>
        /// Returns the model read from fileLocation. A missing file and XML that cannot be
        /// deserialized both surface as CLASNXIOException, the second one carrying the serializer's
        /// message, so the two cases share one exception type.
        /// </summary>
        public static IOStateModel LoadSettings(string fileLocation)
        {
            IOStateModel fileIO = new IOStateModel();

            if (File.Exists(fileLocation))
            {
                using (StreamReader streamReader = new StreamReader(fileLocation))
                {
                    XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(IOStateModel) })[0];

                    try
                    {
                        fileIO = (IOStateModel)serializer.Deserialize(streamReader);
                    }
                    catch (InvalidOperationException e)
                    {
                        throw new CLASNXIOException(e.Message);
                    }
                }
            }
            else
            {
                throw new CLASNXIOException(FileSaveOptionsResources.AutoSaveConfigurationFileNotFound);
            }

            return fileIO;
        }
    }
}
