/*
 * Part of the stand-in for the WaveFrontKernel Windows service (see WaveFrontKernel.cs): saving the current data,
 * loading a file into the loaded slot of its kind, and applying it to the live state. The format is the stand-in's
 * own (an XML KernelFile); each data file keeps the name of the reference it was measured against.
 */
namespace Velvilia.WaveFrontKernel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using Velvilia.WaveFrontAPI;

    public partial class WaveFrontKernel
    {
        /// <summary>The stand-in's file: what one save operation writes.</summary>
        public class KernelFile
        {
            public SaveOperation Kind;
            public string ReferenceName;
            public Frame Frame;               // without its pixels, which are in PixelData
            public byte[] PixelData;
            public CameraProperties Camera;
            public WavefrontSensor Sensor;
            public List<AOI> AOIs;
            public ModalInfo Modal;
            public ZonalInfo Zonal;
        }

        private static readonly XmlSerializer _Serializer = new XmlSerializer(typeof(KernelFile));
        private readonly Dictionary<SaveOperation, KernelFile> _Loaded = new Dictionary<SaveOperation, KernelFile>();
        private readonly Dictionary<SaveOperation, string> _LoadedPaths = new Dictionary<SaveOperation, string>();
        private KernelFile _LastLoadedData;

        public StatusCode FileSave(SaveOperation operation, string path)
        {
            var file = new KernelFile { Kind = operation, ReferenceName = _Reference.ReferenceFileName };
            switch (operation)
            {
                case SaveOperation.SaveImage:
                    if (_RawFrame == null) return StatusCode.InvalidFileIOCommand;
                    file.Frame = Copy(_RawFrame);
                    file.Frame.Pixels = new ushort[0];
                    file.PixelData = new byte[_RawFrame.Pixels.Length * 2];
                    Buffer.BlockCopy(_RawFrame.Pixels, 0, file.PixelData, 0, file.PixelData.Length);
                    file.Camera = _CamProps;
                    break;
                case SaveOperation.SaveCentroids:
                case SaveOperation.SaveDVA:
                case SaveOperation.SaveSecondMoments:
                    if (_AOIs == null || (operation == SaveOperation.SaveDVA && !_AnglesDone)) return StatusCode.InvalidFileIOCommand;
                    file.AOIs = _AOIs;
                    break;
                case SaveOperation.SaveCoefficients:
                case SaveOperation.SaveModalWavefront:
                    if (_Modal.Coefficients.Count == 0) return StatusCode.InvalidFileIOCommand;
                    file.Modal = _Modal;
                    break;
                case SaveOperation.SaveZonalWavefront:
                    if (_Zonal.ZonalMap.Count == 0) return StatusCode.InvalidFileIOCommand;
                    file.Zonal = _Zonal;
                    break;
                case SaveOperation.SaveReference:
                    file.AOIs = _Reference.AOICollection;
                    file.Sensor = _WFS;
                    file.Camera = _CamProps;
                    break;
                default:
                    return StatusCode.InvalidFileIOCommand;
            }
            try
            {
                using (var stream = File.Create(path))
                    _Serializer.Serialize(stream, file);
            }
            catch (Exception)
            {
                return StatusCode.FileIOFailure;
            }
            if (operation == SaveOperation.SaveReference)
                NameReference(_Reference, path);
            return StatusCode.Success;
        }

        public StatusCode FileLoad(LoadOperation operation, string path)
        {
            // each load operation has the value of the save operation that writes its kind of file
            var kind = (SaveOperation)(int)operation;
            if (!Enum.IsDefined(typeof(SaveOperation), kind)) return StatusCode.InvalidFileIOCommand;
            KernelFile file;
            try
            {
                using (var stream = File.OpenRead(path))
                    file = (KernelFile)_Serializer.Deserialize(stream);
            }
            catch (Exception)
            {
                return StatusCode.FileIOFailure;
            }
            if (file.Kind != kind) return StatusCode.InvalidFileIOCommand;
            _Loaded[kind] = file;
            _LoadedPaths[kind] = path;
            if (kind != SaveOperation.SaveReference)
                _LastLoadedData = file;
            return StatusCode.Success;
        }

        public StatusCode FileApply(ApplyOperation operation)
        {
            KernelFile file;
            switch (operation)
            {
                case ApplyOperation.ApplyImage:
                    if (!_Loaded.TryGetValue(SaveOperation.SaveImage, out file)) return StatusCode.InvalidFileIOCommand;
                    var frame = Copy(file.Frame);
                    frame.Pixels = new ushort[file.PixelData.Length / 2];
                    Buffer.BlockCopy(file.PixelData, 0, frame.Pixels, 0, file.PixelData.Length);
                    _Buffer.Enqueue(frame);
                    return StatusCode.Success;
                case ApplyOperation.ApplyCameraProperties:
                    if (!_Loaded.TryGetValue(SaveOperation.SaveImage, out file) && !_Loaded.TryGetValue(SaveOperation.SaveReference, out file))
                        return StatusCode.InvalidFileIOCommand;
                    _CamProps = Copy(file.Camera);
                    ApplyReference(_Reference);
                    return StatusCode.Success;
                case ApplyOperation.ApplyReference:
                    if (!_Loaded.TryGetValue(SaveOperation.SaveReference, out file)) return StatusCode.InvalidFileIOCommand;
                    var reference = new Reference { AOICollection = file.AOIs.Select(CopyAOI).ToList() };
                    NameReference(reference, _LoadedPaths[SaveOperation.SaveReference]);
                    ApplyReference(reference);
                    return StatusCode.Success;
                case ApplyOperation.ApplyWFS:
                    if (!_Loaded.TryGetValue(SaveOperation.SaveReference, out file)) return StatusCode.InvalidFileIOCommand;
                    return SetWavefrontSensor(file.Sensor);
                case ApplyOperation.ApplyCentroids:
                case ApplyOperation.ApplyDVA:
                case ApplyOperation.ApplySecondMoments:
                    var kind = operation == ApplyOperation.ApplyCentroids ? SaveOperation.SaveCentroids
                        : operation == ApplyOperation.ApplyDVA ? SaveOperation.SaveDVA : SaveOperation.SaveSecondMoments;
                    if (!_Loaded.TryGetValue(kind, out file)) return StatusCode.InvalidFileIOCommand;
                    _AOIs = file.AOIs.Select(CopyAOI).ToList();
                    _Found = _AOIs.Select(a => a.Active).ToArray();
                    _AnglesDone = kind == SaveOperation.SaveDVA;
                    ClearWavefronts();
                    return StatusCode.Success;
                case ApplyOperation.ApplyCoefficients:
                case ApplyOperation.ApplyModalWavefront:
                    if (!_Loaded.TryGetValue(operation == ApplyOperation.ApplyCoefficients ? SaveOperation.SaveCoefficients
                        : SaveOperation.SaveModalWavefront, out file)) return StatusCode.InvalidFileIOCommand;
                    _Modal = file.Modal;
                    return StatusCode.Success;
                case ApplyOperation.ApplyZonalWavefront:
                    if (!_Loaded.TryGetValue(SaveOperation.SaveZonalWavefront, out file)) return StatusCode.InvalidFileIOCommand;
                    _Zonal = file.Zonal;
                    return StatusCode.Success;
                default:
                    return StatusCode.InvalidFileIOCommand;
            }
        }

        public StatusCode GetFileInfo(InfoOperation operation, out string name)
        {
            string path;
            switch (operation)
            {
                case InfoOperation.GetAppliedRefName:
                    name = _Reference.ReferenceFileName;
                    return StatusCode.Success;
                case InfoOperation.GetAssociatedRefName:
                    name = _LastLoadedData == null ? string.Empty : _LastLoadedData.ReferenceName ?? string.Empty;
                    return _LastLoadedData == null ? StatusCode.InvalidFileIOCommand : StatusCode.Success;
                case InfoOperation.GetLoadedRefName:
                    name = _LoadedPaths.TryGetValue(SaveOperation.SaveReference, out path) ? Path.GetFileName(path) : string.Empty;
                    return path == null ? StatusCode.InvalidFileIOCommand : StatusCode.Success;
                default:
                    name = string.Empty;
                    return StatusCode.InvalidFileIOCommand;
            }
        }

        private static void NameReference(Reference reference, string path)
        {
            reference.ReferenceDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
            reference.ReferenceFileName = Path.GetFileName(path);
        }
    }
}
