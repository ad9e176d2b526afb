/*
 * Part of the stand-in for the WaveFrontKernel Windows service (see WaveFrontKernel.cs): reference creation from
 * camera frames in four steps, and the masks and regions that decide which lenslets take part.
 */
namespace Velvilia.WaveFrontKernel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velvilia.WaveFrontAPI;
    using Velvilia.WaveFrontAPI.Enums;

    public partial class WaveFrontKernel
    {
        private class Window
        {
            public double X, Y;                 // window centre, pixels
            public double CentroidX, CentroidY; // averaged reference centroid, pixels
            public bool Found;
        }

        private List<Window> _Windows;          // reference under construction
        private int _CreationStep;              // reference-creation steps done
        private double _AvgWidth, _AvgHeight;
        private int _GridX, _GridY;             // lenslet grid the adjusted windows are matched to

        private readonly List<MaskData> _Masks = new List<MaskData>();
        private List<Region> _Regions = new List<Region>();
        private int _NextMaskId;

        #region Reference creation

        private StatusCode CanCreate(int step, out bool percent)
        {
            string plugin;
            percent = GetActivePlugin(PluginCategory.Reference, out plugin) == StatusCode.Success && plugin == PercentThreshold;
            if (!Has(PluginCategory.Reference) || !Has(PluginCategory.Camera)) return StatusCode.NoPluginSelected;
            return _CreationStep < step ? StatusCode.ReferencePluginFailure : StatusCode.Success;
        }

        private ReferenceCreationStepResult StepResult()
        {
            return new ReferenceCreationStepResult { ReferenceInfo = new ReferenceInfo { AvgLensletWidth = _AvgWidth, AvgLensletHeight = _AvgHeight } };
        }

        /// <summary>Step 1: the spot windows of a camera frame: blobs above MinIrradiance holding MinEnergy.</summary>
        public StatusCode CreateReferenceWindows(ReferenceSettings settings, out ReferenceCreationStepResult result)
        {
            result = null;
            bool percent;
            var status = CanCreate(0, out percent);
            if (status != StatusCode.Success) return status;
            var frame = GrabFrame();
            int width = (int)frame.PixelsPerScanline, height = (int)frame.ScanLines;
            var seen = new bool[frame.Pixels.Length];
            var windows = new List<Window>();
            for (int start = 0; start < frame.Pixels.Length; start++)
            {
                if (seen[start] || frame.Pixels[start] <= settings.MinIrradiance) continue;
                double energy = 0, sx = 0, sy = 0;
                var stack = new Stack<int>();
                stack.Push(start);
                seen[start] = true;
                while (stack.Count > 0)
                {
                    int p = stack.Pop(), x = p % width, y = p / width;
                    double e = frame.Pixels[p] - settings.MinIrradiance;
                    energy += e;
                    sx += e * x;
                    sy += e * y;
                    foreach (int q in new[] { x > 0 ? p - 1 : -1, x < width - 1 ? p + 1 : -1, y > 0 ? p - width : -1, y < height - 1 ? p + width : -1 })
                    {
                        if (q >= 0 && !seen[q] && frame.Pixels[q] > settings.MinIrradiance)
                        {
                            seen[q] = true;
                            stack.Push(q);
                        }
                    }
                }
                if (energy >= settings.MinEnergy)
                    windows.Add(new Window { X = sx / energy, Y = sy / energy });
            }
            if (windows.Count < 2) return StatusCode.ReferencePluginFailure;

            // lenslet size: mean step to the next window to the right and below, near the typical nearest distance
            var nearest = windows.Select(a => windows.Where(b => b != a).Min(b => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y))))
                .OrderBy(d => d).ToList();
            double pitch = nearest[nearest.Count / 2];
            _AvgWidth = Spacing(windows, pitch, (a, b) => b.X - a.X, (a, b) => b.Y - a.Y);
            _AvgHeight = Spacing(windows, pitch, (a, b) => b.Y - a.Y, (a, b) => b.X - a.X);
            if (double.IsNaN(_AvgWidth) || double.IsNaN(_AvgHeight)) return StatusCode.ReferencePluginFailure;
            _Windows = windows;
            _CreationStep = 1;
            result = StepResult();
            return StatusCode.Success;
        }

        private static double Spacing(List<Window> windows, double pitch, Func<Window, Window, double> along, Func<Window, Window, double> across)
        {
            var steps = windows.SelectMany(a => windows.Where(b => along(a, b) > pitch / 2 && along(a, b) < pitch * 1.5
                && Math.Abs(across(a, b)) < pitch / 2).Select(b => along(a, b))).ToList();
            return steps.Count == 0 ? double.NaN : steps.Average();
        }

        /// <summary>Step 2: the centroid in each window, averaged over NumberOfFrames camera frames.</summary>
        public StatusCode CreateReferenceCentroids(ReferenceSettings settings, out ReferenceCreationStepResult result)
        {
            result = null;
            bool percent;
            var status = CanCreate(1, out percent);
            if (status != StatusCode.Success) return status;
            int frames = Math.Max(1, settings.NumberOfFrames);
            var sums = new double[_Windows.Count, 3];
            for (int f = 0; f < frames; f++)
            {
                var frame = GrabFrame();
                int width = (int)frame.PixelsPerScanline, height = (int)frame.ScanLines;
                for (int k = 0; k < _Windows.Count; k++)
                {
                    var w = _Windows[k];
                    double cx, cy, intensity;
                    if (WavefrontMath.CenterOfMass(frame.Pixels, width, Math.Max(0, (int)Math.Round(w.X - _AvgWidth / 2)),
                        Math.Max(0, (int)Math.Round(w.Y - _AvgHeight / 2)), Math.Min(width, (int)Math.Round(w.X + _AvgWidth / 2)),
                        Math.Min(height, (int)Math.Round(w.Y + _AvgHeight / 2)), settings.CentroidThreshold, percent, out cx, out cy, out intensity))
                    {
                        sums[k, 0] += cx;
                        sums[k, 1] += cy;
                        sums[k, 2]++;
                    }
                }
            }
            for (int k = 0; k < _Windows.Count; k++)
            {
                _Windows[k].Found = sums[k, 2] > 0;
                _Windows[k].CentroidX = _Windows[k].Found ? sums[k, 0] / sums[k, 2] : _Windows[k].X;
                _Windows[k].CentroidY = _Windows[k].Found ? sums[k, 1] / sums[k, 2] : _Windows[k].Y;
            }
            _CreationStep = 2;
            result = StepResult();
            return StatusCode.Success;
        }

        /// <summary>
        /// Step 3: trims the windows that cross the frame's edge, recentres them on their centroids, and places them
        /// on a lenslet grid: the sensor's (centred on the camera) when matching lenslets to windows, otherwise the
        /// grid that the windows span.
        /// </summary>
        public StatusCode AdjustReference(ReferenceSettings settings, out ReferenceCreationStepResult result)
        {
            result = null;
            bool percent;
            var status = CanCreate(2, out percent);
            if (status != StatusCode.Success) return status;
            double width = _CamProps.MaxHorPixels, height = _CamProps.MaxScanLines;
            var windows = _Windows.Where(w => w.Found).ToList();
            if (settings.TrimEdgeAOIs)
                windows = windows.Where(w => w.X - _AvgWidth / 2 >= -0.5 && w.X + _AvgWidth / 2 <= width - 0.5
                    && w.Y - _AvgHeight / 2 >= -0.5 && w.Y + _AvgHeight / 2 <= height - 0.5).ToList();
            if (settings.RecenterAOIs)
            {
                foreach (var w in windows)
                {
                    w.X = w.CentroidX;
                    w.Y = w.CentroidY;
                }
            }
            if (windows.Count == 0) return StatusCode.ReferencePluginFailure;

            double originX, originY;
            if (settings.MatchLensletsToWindows)
            {
                _GridX = (int)_WFS.NumLensletsX;
                _GridY = (int)_WFS.NumLensletsY;
                originX = (width - 1) / 2.0 - (_GridX - 1) / 2.0 * _AvgWidth;
                originY = (height - 1) / 2.0 - (_GridY - 1) / 2.0 * _AvgHeight;
            }
            else
            {
                originX = windows.Min(w => w.X);
                originY = windows.Min(w => w.Y);
                _GridX = (int)Math.Round((windows.Max(w => w.X) - originX) / _AvgWidth) + 1;
                _GridY = (int)Math.Round((windows.Max(w => w.Y) - originY) / _AvgHeight) + 1;
            }
            // one window per grid cell (the nearest to the cell); the empty cells get a window on the grid, no spot
            var cells = new Window[_GridX * _GridY];
            for (int j = 0; j < _GridY; j++)
            {
                for (int i = 0; i < _GridX; i++)
                {
                    cells[j * _GridX + i] = new Window
                    {
                        X = originX + i * _AvgWidth, Y = originY + j * _AvgHeight,
                        CentroidX = originX + i * _AvgWidth, CentroidY = originY + j * _AvgHeight
                    };
                }
            }
            var taken = new double[cells.Length];
            foreach (var w in windows)
            {
                int i = (int)Math.Round((w.X - originX) / _AvgWidth), j = (int)Math.Round((w.Y - originY) / _AvgHeight);
                if (i < 0 || j < 0 || i >= _GridX || j >= _GridY) continue;
                int k = j * _GridX + i;
                double d = Math.Abs(w.X - cells[k].X) + Math.Abs(w.Y - cells[k].Y);
                if (cells[k].Found && d >= taken[k]) continue;
                cells[k] = w;
                taken[k] = d;
            }
            _Windows = cells.ToList();
            _CreationStep = 3;
            result = StepResult();
            return StatusCode.Success;
        }

        /// <summary>Step 4: builds the reference from the adjusted windows and puts it in force.</summary>
        public StatusCode CreateReference(out ReferenceCreationStepResult result)
        {
            result = null;
            bool percent;
            var status = CanCreate(3, out percent);
            if (status != StatusCode.Success) return status;
            uint halfX = (uint)Math.Round(_AvgWidth / 2), halfY = (uint)Math.Round(_AvgHeight / 2);
            var aois = _Windows.Select(w => new AOI
            {
                CenterX = (uint)Math.Max(0, Math.Round(w.X)), CenterY = (uint)Math.Max(0, Math.Round(w.Y)), HalfWidthX = halfX,
                HalfWidthY = halfY, Active = w.Found, Centroid = new Centroid { CenterX = w.CentroidX, CenterY = w.CentroidY }
            }).ToList();
            _WFS.NumLensletsX = (uint)_GridX;
            _WFS.NumLensletsY = (uint)_GridY;
            ApplyReference(new Reference { AOICollection = aois });
            _CreationStep = 0;
            result = StepResult();
            return StatusCode.Success;
        }

        #endregion

        #region Masks and regions

        public StatusCode GetMaskTypes(out List<Tuple<int, string>> types)
        {
            types = new List<Tuple<int, string>> { Tuple.Create(0, "Ellipse"), Tuple.Create(1, "Rectangle") };
            return StatusCode.Success;
        }

        public StatusCode AddMask(MaskData mask)
        {
            if (!Has(PluginCategory.MaskController)) return StatusCode.NoPluginSelected;
            var size = mask == null ? null : mask.GetAdditionalParameters();
            if (size == null || (mask.Type != 0 && mask.Type != 1) || size.Count < 2 || !(size[0] >= 0 && size[1] >= 0))
                return StatusCode.MaskGeneratorPluginFailure;
            mask.MaskID = _NextMaskId++;
            mask.TypeName = mask.Type == 0 ? "Ellipse" : "Rectangle";
            _Masks.Add(new MaskData(mask.MaskID, mask.Type, mask.TypeName, mask.CenterX, mask.CenterY, size));
            UpdateRegions();
            return StatusCode.Success;
        }

        public StatusCode ClearMask(int maskId)
        {
            if (!Has(PluginCategory.MaskController)) return StatusCode.NoPluginSelected;
            if (_Masks.RemoveAll(m => m.MaskID == maskId) == 0) return StatusCode.MaskOperationFailure;
            UpdateRegions();
            return StatusCode.Success;
        }

        public StatusCode ClearAllMasks()
        {
            if (!Has(PluginCategory.MaskController)) return StatusCode.NoPluginSelected;
            _Masks.Clear();
            UpdateRegions();
            return StatusCode.Success;
        }

        public StatusCode GetMasks(out List<MaskData> masks)
        {
            masks = _Masks.Select(m => new MaskData(m.MaskID, m.Type, m.TypeName, m.CenterX, m.CenterY, m.GetAdditionalParameters())).ToList();
            return StatusCode.Success;
        }

        public StatusCode GetRegions(out List<Region> regions)
        {
            regions = _Regions.Select(r => new Region { RegionID = r.RegionID, Association = r.Association, Contained = r.Contained.ToList() }).ToList();
            return StatusCode.Success;
        }

        public StatusCode SetRegionAssociation(uint regionId, bool associated)
        {
            if (!Has(PluginCategory.MaskController)) return StatusCode.NoPluginSelected;
            var region = _Regions.FirstOrDefault(r => r.RegionID == regionId);
            if (region == null) return StatusCode.MaskOperationFailure;
            region.Association = associated;
            return StatusCode.Success;
        }

        /// <summary>
        /// Region 0 holds the lenslets outside every mask; region k the lenslets whose smallest containing mask is
        /// mask k-1 (so a mask inside another one cuts its own region out of it). A new region is included, except
        /// region 0 while there are masks.
        /// </summary>
        private void UpdateRegions()
        {
            var regions = Enumerable.Range(0, _Masks.Count + 1)
                .Select(k => new Region { RegionID = (uint)k, Association = k > 0 || _Masks.Count == 0 }).ToList();
            var space = _Reference.ImageSpace;
            for (int lenslet = 0; lenslet < space.Count; lenslet++)
            {
                int smallest = -1;
                for (int m = 0; m < _Masks.Count; m++)
                {
                    if (Contains(_Masks[m], space[lenslet]) && (smallest < 0 || Area(_Masks[m]) < Area(_Masks[smallest])))
                        smallest = m;
                }
                regions[smallest + 1].Contained.Add(lenslet);
            }
            _Regions = regions;
        }

        // a mask of zero size covers no lenslet
        private static bool Contains(MaskData mask, ImageSpace s)
        {
            var size = mask.GetAdditionalParameters();
            if (size[0] == 0 || size[1] == 0) return false;
            double dx = s.CenterX - mask.CenterX, dy = s.CenterY - mask.CenterY;
            if (mask.Type == 0)
                return (dx / size[0]) * (dx / size[0]) + (dy / size[1]) * (dy / size[1]) <= 1;
            return Math.Abs(dx) <= size[0] / 2 && Math.Abs(dy) <= size[1] / 2;
        }

        private static double Area(MaskData mask)
        {
            var size = mask.GetAdditionalParameters();
            return mask.Type == 0 ? Math.PI * size[0] * size[1] : size[0] * size[1];
        }

        /// <summary>Per lenslet: whether its region is included.</summary>
        private bool[] IncludedLenslets()
        {
            var included = new bool[_Reference.AOICollection.Count];
            foreach (var region in _Regions.Where(r => r.Association))
            {
                foreach (int k in region.Contained.Where(k => k < included.Length))
                    included[k] = true;
            }
            return included;
        }

        #endregion
    }
}
