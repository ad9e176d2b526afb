/*
 * Stands in for the WaveFrontKernel Windows service: the host that drives the wavefront sensor's camera and runs the
 * processing plugins. The real service is not part of this code; this stand-in runs in process behind
 * IWaveFrontKernel. Its camera is simulated (SimulatedCamera.cs); everything after the frame is computed from the
 * frame (WavefrontMath.cs). Reference creation, masks and regions: WaveFrontKernel.Reference.cs; files:
 * WaveFrontKernel.Files.cs. WaveFrontAPI serializes the calls and raises the completion events.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Velvilia.Tests")]

namespace Velvilia.WaveFrontKernel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velvilia.WaveFrontAPI;
    using Velvilia.WaveFrontAPI.Enums;
    using Velvilia.WaveFrontAPI.Interfaces;

    public partial class WaveFrontKernel : IWaveFrontKernel
    {
        private const string CameraName = "Simulated Camera";
        private const string CameraFormatName = "Simulated 480x480 12-bit";
        private const string PercentThreshold = "Percent Threshold";
        private const string AbsoluteThreshold = "Absolute Threshold";
        private const int ZonalIterations = 5000;

        private static readonly Dictionary<PluginCategory, string[]> _Plugins = new Dictionary<PluginCategory, string[]>
        {
            { PluginCategory.Camera, new[] { CameraName } },
            { PluginCategory.NoiseFilter, new[] { "Absolute" } },
            { PluginCategory.Centroid, new[] { PercentThreshold, AbsoluteThreshold } },
            { PluginCategory.FrameAveraging, new[] { "Centroid Averaging" } },
            { PluginCategory.SecondMoment, new[] { "Standard" } },
            { PluginCategory.DeviationAngle, new[] { "Standard" } },
            { PluginCategory.RemoveTipTilt, new[] { "Mean Tip/Tilt" } },
            { PluginCategory.ModalWavefront, new[] { "Zernike" } },
            { PluginCategory.ZonalWavefront, new[] { "Southwell" } },
            { PluginCategory.Reference, new[] { PercentThreshold, AbsoluteThreshold } },
            { PluginCategory.MaskController, new[] { "Simple Mask Controller" } },
        };

        private readonly Dictionary<PluginCategory, string> _Active = new Dictionary<PluginCategory, string>();
        private readonly SimulatedCamera _Camera = new SimulatedCamera();
        internal SimulatedCamera Camera { get { return _Camera; } }  // the tests give the camera its wavefront
        private CameraProperties _CamProps = new CameraProperties
        {
            PixelSizeX = SimulatedCamera.PixelSize, PixelSizeY = SimulatedCamera.PixelSize,
            MaxHorPixels = SimulatedCamera.Width, MaxScanLines = SimulatedCamera.Height
        };
        private WavefrontSensor _WFS = new WavefrontSensor
        {
            FocalLength = SimulatedCamera.FocalLength, LensletSizeX = SimulatedCamera.LensletPitch,
            LensletSizeY = SimulatedCamera.LensletPitch, NumLensletsX = SimulatedCamera.LensletsX,
            NumLensletsY = SimulatedCamera.LensletsY, PhysMag = 1.0
        };

        private readonly Queue<Frame> _Buffer = new Queue<Frame>();
        private readonly List<Frame> _History = new List<Frame>();
        private const int HistoryLength = 64; // frames kept for SelectFrame, as a camera's ring buffer
        private Frame _RawFrame;
        private ushort[] _Processed;
        private ProcessedFrame _ProcessedInfo;
        private double _LastNoiseThreshold = 50, _LastCentroidThreshold = 12.5;

        private uint _AvgCount, _AvgFrames;
        private double _AvgWeight;
        private double[] _AvgX, _AvgY, _AvgN;

        private Reference _Reference;
        private List<AOI> _AOIs;      // results of the current frame, parallel to the reference's AOIs
        private bool[] _Found;        // spot found per AOI
        private bool _AnglesDone;
        private uint _Order = 4;
        private ModalCircle _Circle = new ModalCircle { AutoCenter = true, AutoRadius = true };
        private bool _WeightByIrradiance;
        private ModalInfo _Modal = new ModalInfo();
        private ZonalInfo _Zonal = new ZonalInfo();

        public WaveFrontKernel()
        {
            // In force from the start: a reference of the sensor's own lenslet grid, each window centred on its lenslet.
            var grid = new List<AOI>();
            int half = (int)Math.Round(SimulatedCamera.PitchPixels / 2);
            for (int j = 0; j < SimulatedCamera.LensletsY; j++)
            {
                for (int i = 0; i < SimulatedCamera.LensletsX; i++)
                {
                    double x, y;
                    SimulatedCamera.LensletCenter(i, j, out x, out y);
                    grid.Add(new AOI
                    {
                        CenterX = (uint)Math.Round(x), CenterY = (uint)Math.Round(y), HalfWidthX = (uint)half,
                        HalfWidthY = (uint)half, Active = true, Centroid = new Centroid { CenterX = x, CenterY = y }
                    });
                }
            }
            ApplyReference(new Reference { AOICollection = grid });
        }

        #region Plugins

        public StatusCode GetPlugins(PluginCategory category, out List<string> names)
        {
            names = new List<string>();
            if (category == PluginCategory.CameraFormat)
            {
                if (!_Active.ContainsKey(PluginCategory.Camera)) return StatusCode.NoPluginSelected;
                names.Add(CameraFormatName);
                return StatusCode.Success;
            }
            names.AddRange(_Plugins[category]);
            return StatusCode.Success;
        }

        public StatusCode GetActivePlugin(PluginCategory category, out string name)
        {
            if (!_Active.TryGetValue(category, out name))
            {
                name = string.Empty;
                return StatusCode.NoPluginSelected;
            }
            return StatusCode.Success;
        }

        public StatusCode SetPlugin(PluginCategory category, string name)
        {
            List<string> names;
            if (GetPlugins(category, out names) != StatusCode.Success) return StatusCode.NoPluginsAvailable;
            if (!names.Contains(name)) return StatusCode.SetPluginFailure;
            _Active[category] = name;
            if (category == PluginCategory.Camera)
                _Active[PluginCategory.CameraFormat] = CameraFormatName;
            return StatusCode.Success;
        }

        private bool Has(PluginCategory category) { return _Active.ContainsKey(category); }

        #endregion

        #region Camera and frame buffer

        public StatusCode GetCameraProperties(out CameraProperties properties)
        {
            properties = Copy(_CamProps);
            return StatusCode.Success;
        }

        public StatusCode GetCameraConfiguration(out CameraConfiguration configuration)
        {
            configuration = new CameraConfiguration
            {
                WindowWidth = _CamProps.MaxHorPixels, WindowHeight = _CamProps.MaxScanLines,
                Exposure = _Camera.Exposure, BitDepth = SimulatedCamera.BitDepth
            };
            return StatusCode.Success;
        }

        public StatusCode SetExposure(double exposureMs)
        {
            if (!(exposureMs > 0)) return StatusCode.InvalidObjectParameter;
            _Camera.Exposure = exposureMs;
            return StatusCode.Success;
        }

        public StatusCode Acquire(uint count)
        {
            if (!Has(PluginCategory.Camera)) return StatusCode.NoPluginSelected;
            // a new acquisition replaces the frames that were not taken into use (a live view only peeks at them)
            _Buffer.Clear();
            for (uint n = 0; n < count; n++)
                _Buffer.Enqueue(GrabFrame());
            return StatusCode.Success;
        }

        private Frame GrabFrame()
        {
            uint number;
            var pixels = _Camera.Grab(out number);
            return new Frame
            {
                Pixels = pixels, PixelsPerScanline = SimulatedCamera.Width, ScanLines = SimulatedCamera.Height,
                BitDepth = SimulatedCamera.BitDepth, Exposure = _Camera.Exposure,
                TimeStamp = new FrameTime { FrameNumber = number, TimeStamp = DateTime.Now }
            };
        }

        public StatusCode PeekNextFrame(out Frame frame)
        {
            frame = _Buffer.Count > 0 ? _Buffer.Peek() : null;
            return frame == null ? StatusCode.GetNextFrame_FoundNoFrames : StatusCode.Success;
        }

        public StatusCode UseNextFrame()
        {
            if (_Buffer.Count == 0) return StatusCode.GetNextFrame_FoundNoFrames;
            _RawFrame = _Buffer.Dequeue();
            if (_History.Count == HistoryLength) _History.RemoveAt(0);
            _History.Add(_RawFrame);
            _Processed = null;
            ClearWavefronts();
            return StatusCode.Success;
        }

        public StatusCode ClearAllFrames()
        {
            _Buffer.Clear();
            _History.Clear();
            _RawFrame = null;
            _Processed = null;
            return StatusCode.Success;
        }

        public StatusCode SelectFrame(int frameNumber)
        {
            if (frameNumber < 0) return StatusCode.Success;
            if (frameNumber >= _History.Count) return StatusCode.GetNextFrame_FoundNoFrames;
            _RawFrame = _History[frameNumber];
            _Processed = null;
            ClearWavefronts();
            return StatusCode.Success;
        }

        #endregion

        #region Frame averaging (of the centroids)

        public StatusCode EnableFrameAveraging(uint count, double weight)
        {
            if (!Has(PluginCategory.FrameAveraging)) return StatusCode.NoPluginSelected;
            if (count == 0) return StatusCode.InvalidObjectParameter;
            _AvgCount = count;
            _AvgWeight = weight;
            return RestartFrameAveraging();
        }

        public StatusCode DisableFrameAveraging()
        {
            _AvgCount = 0;
            return RestartFrameAveraging();
        }

        public StatusCode RestartFrameAveraging()
        {
            _AvgFrames = 0;
            _AvgX = _AvgY = _AvgN = null;
            return StatusCode.Success;
        }

        public StatusCode IsFrameAveragingComplete(out bool complete)
        {
            complete = _AvgCount == 0 || _AvgFrames >= _AvgCount;
            return StatusCode.Success;
        }

        #endregion

        #region Processing

        public StatusCode FilterNoise(uint threshold)
        {
            if (!Has(PluginCategory.NoiseFilter)) return StatusCode.NoPluginSelected;
            if (_RawFrame == null) return StatusCode.FrameBufferFailure;
            _Processed = _RawFrame.Pixels.Select(v => (ushort)Math.Max(0, v - (int)Math.Min(threshold, ushort.MaxValue))).ToArray();
            _ProcessedInfo = new ProcessedFrame { NoiseThreshold = threshold };
            _LastNoiseThreshold = threshold;
            return StatusCode.Success;
        }

        public StatusCode ComputeCentroids(double threshold)
        {
            string plugin;
            if (GetActivePlugin(PluginCategory.Centroid, out plugin) != StatusCode.Success) return StatusCode.NoPluginSelected;
            if (_Processed == null) return StatusCode.CentroidPluginFailure;
            int width = (int)_RawFrame.PixelsPerScanline, height = (int)_RawFrame.ScanLines;
            var refs = _Reference.AOICollection;
            var aois = new List<AOI>();
            _Found = new bool[refs.Count];
            for (int k = 0; k < refs.Count; k++)
            {
                var r = refs[k];
                double cx, cy, intensity;
                int x0 = Math.Max(0, (int)r.CenterX - (int)r.HalfWidthX), y0 = Math.Max(0, (int)r.CenterY - (int)r.HalfWidthY);
                int x1 = Math.Min(width, (int)(r.CenterX + r.HalfWidthX)), y1 = Math.Min(height, (int)(r.CenterY + r.HalfWidthY));
                _Found[k] = WavefrontMath.CenterOfMass(_Processed, width, x0, y0, x1, y1, threshold, plugin == PercentThreshold,
                    out cx, out cy, out intensity);
                aois.Add(new AOI
                {
                    CenterX = r.CenterX, CenterY = r.CenterY, HalfWidthX = r.HalfWidthX, HalfWidthY = r.HalfWidthY,
                    Intensity = intensity, Active = _Found[k], Centroid = new Centroid { CenterX = cx, CenterY = cy }
                });
            }
            if (_AvgCount > 0)
                Average(aois);
            _AOIs = aois;
            _AnglesDone = false;
            ClearWavefronts();
            _ProcessedInfo.CentroidThreshold = threshold;
            _LastCentroidThreshold = threshold;
            return StatusCode.Success;
        }

        // Running mean of the centroids since the last restart; the weight leaves out the spots dimmer than
        // weight x the frame's brightest spot.
        private void Average(List<AOI> aois)
        {
            if (_AvgN == null || _AvgN.Length != aois.Count)
            {
                _AvgX = new double[aois.Count];
                _AvgY = new double[aois.Count];
                _AvgN = new double[aois.Count];
            }
            double brightest = aois.Max(a => a.Intensity);
            for (int k = 0; k < aois.Count; k++)
            {
                if (_Found[k] && aois[k].Intensity >= _AvgWeight * brightest)
                {
                    _AvgX[k] += aois[k].Centroid.CenterX;
                    _AvgY[k] += aois[k].Centroid.CenterY;
                    _AvgN[k]++;
                }
                _Found[k] = _AvgN[k] > 0;
                aois[k].Active = _Found[k];
                aois[k].Centroid = _Found[k] ? new Centroid { CenterX = _AvgX[k] / _AvgN[k], CenterY = _AvgY[k] / _AvgN[k] } : new Centroid();
            }
            _AvgFrames++;
        }

        public StatusCode ComputeSecondMoments(bool filterLowQuality, double threshold)
        {
            if (!Has(PluginCategory.SecondMoment)) return StatusCode.NoPluginSelected;
            if (_AOIs == null || _Processed == null) return StatusCode.SecondMomentPluginFailure;
            int width = (int)_RawFrame.PixelsPerScanline, height = (int)_RawFrame.ScanLines;
            for (int k = 0; k < _AOIs.Count; k++)
            {
                var a = _AOIs[k];
                if (!_Found[k]) continue;
                double xx, yy, xy;
                WavefrontMath.SecondMoments(_Processed, width, Math.Max(0, (int)a.CenterX - (int)a.HalfWidthX),
                    Math.Max(0, (int)a.CenterY - (int)a.HalfWidthY), Math.Min(width, (int)(a.CenterX + a.HalfWidthX)),
                    Math.Min(height, (int)(a.CenterY + a.HalfWidthY)), a.Centroid.CenterX, a.Centroid.CenterY, out xx, out yy, out xy);
                a.SecondMoment = new SecondMoment { MomentX = xx, MomentY = yy, MomentXY = xy };
            }
            // filterLowQuality and threshold concern the dynamic-range calculation, which the stand-in does not make
            return StatusCode.Success;
        }

        public StatusCode ComputeDeviationAngles()
        {
            if (!Has(PluginCategory.DeviationAngle)) return StatusCode.NoPluginSelected;
            var refs = _Reference.AOICollection;
            if (_AOIs == null || _AOIs.Count != refs.Count) return StatusCode.DevAnglePluginFailure;
            var included = IncludedLenslets();
            for (int k = 0; k < _AOIs.Count; k++)
            {
                var a = _AOIs[k];
                a.Active = _Found[k] && included[k];
                // offset x pixel size / focal length; pixel rows run downwards, image space +Y up
                a.DevAngle = !a.Active ? new DeviationAngle() : new DeviationAngle
                {
                    AngleX = (a.Centroid.CenterX - refs[k].Centroid.CenterX) * _CamProps.PixelSizeX / _WFS.FocalLength,
                    AngleY = -(a.Centroid.CenterY - refs[k].Centroid.CenterY) * _CamProps.PixelSizeY / _WFS.FocalLength
                };
            }
            _AnglesDone = true;
            return StatusCode.Success;
        }

        public StatusCode RemoveTipTilt()
        {
            if (!Has(PluginCategory.RemoveTipTilt)) return StatusCode.NoPluginSelected;
            if (!_AnglesDone) return StatusCode.RemoveTipTiltFailure;
            var active = _AOIs.Where(a => a.Active).ToList();
            if (active.Count == 0) return StatusCode.RemoveTipTiltFailure;
            double mx = active.Average(a => a.DevAngle.AngleX), my = active.Average(a => a.DevAngle.AngleY);
            foreach (var a in active)
                a.DevAngle = new DeviationAngle { AngleX = a.DevAngle.AngleX - mx, AngleY = a.DevAngle.AngleY - my };
            return StatusCode.Success;
        }

        public StatusCode SetCoefficientOrder(uint order)
        {
            if (order < 1 || order > 20) return StatusCode.InvalidObjectParameter;
            _Order = order;
            return StatusCode.Success;
        }

        public StatusCode SetModalCircle(ModalCircle circle)
        {
            if (circle == null) return StatusCode.InvalidObjectParameter;
            _Circle = Copy(circle);
            return StatusCode.Success;
        }

        public StatusCode ComputeModalWavefront()
        {
            if (!Has(PluginCategory.ModalWavefront)) return StatusCode.NoPluginSelected;
            if (!_AnglesDone) return StatusCode.WavefrontPluginFailure;
            var space = _Reference.ImageSpace;
            double mag = _WFS.PhysMag;

            // lenslets lit above the circle's threshold (a fraction of the brightest when IsPercentThreshold)
            double limit = _Circle.IsPercentThreshold ? _Circle.Threshold * _AOIs.Max(a => a.Intensity) : _Circle.Threshold;
            var lit = Enumerable.Range(0, _AOIs.Count).Where(k => _AOIs[k].Active && _AOIs[k].Intensity > limit).ToList();
            if (lit.Count == 0) return StatusCode.ModalCircleFailure;
            var circle = Copy(_Circle);
            if (circle.AutoCenter)
            {
                double sum = lit.Sum(k => _AOIs[k].Intensity);
                circle.CenterX = lit.Sum(k => _AOIs[k].Intensity * space[k].CenterX) / sum;
                circle.CenterY = lit.Sum(k => _AOIs[k].Intensity * space[k].CenterY) / sum;
            }
            if (circle.AutoRadius || !(circle.Radius > 0))
            {
                double radius = lit.Max(k => Distance(space[k], circle));
                circle.Radius = circle.SelectMinimumRadius && _Circle.Radius > 0 ? Math.Min(radius, _Circle.Radius) : radius;
            }

            var used = lit.Where(k => Distance(space[k], circle) <= circle.Radius * (1 + 1e-9)).ToList();
            int terms = WavefrontMath.TermCount((int)_Order);
            double[] coefficients = used.Count * 2 < terms ? null : WavefrontMath.FitZernikeSlopes((int)_Order,
                used.Select(k => (space[k].CenterX - circle.CenterX) / circle.Radius).ToArray(),
                used.Select(k => (space[k].CenterY - circle.CenterY) / circle.Radius).ToArray(),
                used.Select(k => _AOIs[k].DevAngle.AngleX * mag).ToArray(),
                used.Select(k => _AOIs[k].DevAngle.AngleY * mag).ToArray());
            if (coefficients == null) return StatusCode.ModalCircleFailure;

            var wavefront = used.Select(k =>
            {
                double x = (space[k].CenterX - circle.CenterX) / circle.Radius, y = (space[k].CenterY - circle.CenterY) / circle.Radius;
                return circle.Radius * Enumerable.Range(0, terms).Sum(j => coefficients[j] * WavefrontMath.Zernike(j, x, y));
            }).ToList();
            _Modal = new ModalInfo { Coefficients = coefficients.ToList(), CoefOrder = _Order, AnalysisCircle = circle, Wavefront = wavefront };
            return StatusCode.Success;
        }

        private static double Distance(ImageSpace s, ModalCircle c)
        {
            return Math.Sqrt((s.CenterX - c.CenterX) * (s.CenterX - c.CenterX) + (s.CenterY - c.CenterY) * (s.CenterY - c.CenterY));
        }

        public StatusCode SetZonalWeightByIrradiance(bool weightByIrradiance)
        {
            _WeightByIrradiance = weightByIrradiance;
            return StatusCode.Success;
        }

        public StatusCode ComputeZonalWavefront()
        {
            if (!Has(PluginCategory.ZonalWavefront)) return StatusCode.NoPluginSelected;
            int nx = (int)_WFS.NumLensletsX, ny = (int)_WFS.NumLensletsY;
            if (!_AnglesDone || _AOIs.Count != nx * ny) return StatusCode.WavefrontPluginFailure;
            double mag = _WFS.PhysMag;
            var map = WavefrontMath.IntegrateZonal(nx, ny, _AOIs.Select(a => a.Active).ToArray(),
                _AOIs.Select(a => a.DevAngle.AngleX * mag).ToArray(), _AOIs.Select(a => a.DevAngle.AngleY * mag).ToArray(),
                _WeightByIrradiance ? _AOIs.Select(a => a.Intensity).ToArray() : null,
                _WFS.LensletSizeX / mag, _WFS.LensletSizeY / mag, ZonalIterations);
            _Zonal = new ZonalInfo { ZonalMap = map.ToList() };
            return StatusCode.Success;
        }

        public StatusCode GetLastNoiseThreshold(out double threshold)
        {
            threshold = _LastNoiseThreshold;
            return StatusCode.Success;
        }

        public StatusCode GetLastCentroidThreshold(out double threshold)
        {
            threshold = _LastCentroidThreshold;
            return StatusCode.Success;
        }

        public StatusCode GetCurrentMeasurement(out WavefrontData data)
        {
            CameraConfiguration configuration;
            GetCameraConfiguration(out configuration);
            data = new WavefrontData
            {
                AOICollection = (_AOIs ?? _Reference.AOICollection).Select(CopyAOI).ToList(),
                CamConfig = configuration,
                RawFrames = _RawFrame == null ? new List<Frame>() : new List<Frame> { _RawFrame },
                ProcessedFrames = _ProcessedInfo == null ? new List<ProcessedFrame>() : new List<ProcessedFrame> { Copy(_ProcessedInfo) },
                ModalWavefront = _Modal,
                ZonalWavefront = _Zonal,
                WFS = Copy(_WFS),
                ReferenceData = _Reference,
            };
            if (_AOIs == null)
                data.AOICollection.ForEach(a => a.Active = false);
            return StatusCode.Success;
        }

        #endregion

        #region Reference and sensor

        public StatusCode GetReference(out Reference reference)
        {
            reference = _Reference;
            return StatusCode.Success;
        }

        public StatusCode GetWavefrontSensor(out WavefrontSensor sensor)
        {
            sensor = Copy(_WFS);
            return StatusCode.Success;
        }

        public StatusCode SetWavefrontSensor(WavefrontSensor sensor)
        {
            if (sensor == null || !(sensor.FocalLength > 0 && sensor.LensletSizeX > 0 && sensor.LensletSizeY > 0 && sensor.PhysMag > 0)
                || sensor.NumLensletsX == 0 || sensor.NumLensletsY == 0)
                return StatusCode.SetWavefrontSensorFailure;
            _WFS = Copy(sensor);
            ApplyReference(_Reference);
            return StatusCode.Success;
        }

        /// <summary>
        /// Puts a reference in force: its image space follows from its centroids, the camera and the sensor's
        /// magnification; the results of the old reference and the regions are recomputed.
        /// </summary>
        private void ApplyReference(Reference reference)
        {
            double mag = _WFS.PhysMag;
            reference.ImageSpace = reference.AOICollection.Select(a => new ImageSpace
            {
                CenterX = (a.Centroid.CenterX + 0.5 - _CamProps.MaxHorPixels / 2.0) * _CamProps.PixelSizeX / mag,
                CenterY = (_CamProps.MaxScanLines / 2.0 - a.Centroid.CenterY - 0.5) * _CamProps.PixelSizeY / mag,
                HalfWidthX = _WFS.LensletSizeX / 2 / mag, HalfWidthY = _WFS.LensletSizeY / 2 / mag
            }).ToList();
            if (reference != _Reference)
            {
                _Reference = reference;
                _AOIs = null;
                _AnglesDone = false;
            }
            ClearWavefronts();
            UpdateRegions();
        }

        // Each measurement reports only the wavefronts it computed.
        private void ClearWavefronts()
        {
            _Modal = new ModalInfo();
            _Zonal = new ZonalInfo();
        }

        #endregion

        #region Copies handed out

        private static T Copy<T>(T source) where T : new()
        {
            var copy = new T();
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite))
                p.SetValue(copy, p.GetValue(source, null), null);
            return copy;
        }

        private static AOI CopyAOI(AOI a)
        {
            var copy = Copy(a);
            copy.DevAngle = Copy(a.DevAngle);
            copy.Centroid = Copy(a.Centroid);
            copy.SecondMoment = Copy(a.SecondMoment);
            return copy;
        }

        #endregion
    }
}
