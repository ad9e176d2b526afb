using System.Runtime.Versioning;

namespace Velvilia.WaveFrontAPI
{
    public enum ApplyOperation : int
    {
        ApplyCameraProperties = 0,
        ApplyCentroids = 1,
        ApplyCoefficients = 2,
        ApplyDVA = 3,
        ApplyImage = 4,
        ApplyReference = 5,
        ApplySecondMoments = 6,
        ApplyModalWavefront = 7,
        ApplyWFS = 8,
        ApplyZonalWavefront = 9,
    }

    public enum InfoOperation : int
    {
        GetAppliedRefName = 0,
        GetAssociatedRefName = 1,
        GetLoadedRefName = 2,
    }

    public enum LoadOperation : int
    {
        LoadCentroids = 0,
        LoadCoefficients = 1,
        LoadDeviationAngles = 2,
        LoadIMG = 3,
        LoadReference = 4,
        LoadSecondMoments = 5,
        LoadModalWavefront = 6,
        LoadZonalWavefront = 7,
    }

    public enum ReconstructionType : int
    {
        Modal = 1,
        Zonal = 2,
    }

    public enum ReferenceType : int
    {
        CollimatedSingleShotReference = 0,
        CollimatedAveragedReference = 1,
        MechanicalReference = 2,
        PointSourceReference = 3,
    }

    public enum SaveOperation : int
    {
        SaveCentroids = 0,
        SaveCoefficients = 1,
        SaveDVA = 2,
        SaveImage = 3,
        SaveReference = 4,
        SaveSecondMoments = 5,
        SaveModalWavefront = 6,
        SaveZonalWavefront = 7,
    }

    public enum StatusCode : int
    {
        Success = 0,
        Timeout = 1,
        ConnectionNotOpen = 2,
        AlreadyOpen = 3,
        AlreadyClosed = 4,
        ClientIDError = 5,
        CommunicationFailure = 6,
        NoPluginsAvailable = 7,
        NoPluginSelected = 8,
        SetPluginFailure = 9,
        UnknownPluginFailure = 10,
        FrameBufferFailure = 11,
        CameraPluginFailure = 12,
        ReferencePluginFailure = 13,
        NoiseFilterPluginFailure = 14,
        CentroidPluginFailure = 15,
        FrameAvgPluginFailure = 16,
        SecondMomentPluginFailure = 17,
        DevAnglePluginFailure = 18,
        WavefrontPluginFailure = 19,
        RemoveTipTiltFailure = 20,
        PowerMapFailure = 21,
        MaskControllerPluginFailure = 22,
        MaskGeneratorPluginFailure = 23,
        MaskOperationFailure = 24,
        ModalCircleFailure = 25,
        GetWavefrontSensorFailure = 26,
        SetWavefrontSensorFailure = 27,
        CollimationAborted = 28,
        InvalidFileIOCommand = 29,
        FileIOFailure = 30,
        GetMeasurementFailure = 31,
        GetNextFrame_FoundNoFrames = 32,
        GetReferenceFailure = 33,
        InvalidStringParameter = 34,
        InvalidObjectParameter = 35,
        ClearReferenceAndDataFailure = 36,
    }

    public enum TransformEnum : int
    {
        NoTransform = 0,
        FlipVertical = 1,
        FlipHorizontal = 2,
        FlipBoth = 3,
        RotateAntiClockwise = 4,
        RotateClockwise = 5,
        FlipHorizontalRotateClockwise = 6,
        FlipVerticalRotateClockwise = 7,
    }

    public enum ValidateOperation : int
    {
        ValidateCameraProperties = 0,
        ValidateWFS = 1,
    }
}
