/*
 * Holds the state of a mask editor as bindable properties, and each setter goes through
 * NotifyIfModified so bound views see changes. SetMaskValues reads the masks in MaskCollection
 * back into the simple editor fields (center, radius or length, thickness, hotspots) according to
 * BasicType. When the collection does not fit that shape, it asks the wavefront client to clear
 * all masks instead. Hotspot radii are kept both in five single properties and in the
 * HotspotRadOrLens list, and the single setters keep the two in step. BeginEdit, CancelEdit and
 * EndEdit wrap a snapshot so a caller can roll back a batch of edits.
 */
using System;
using System.Windows.Media.Imaging;

using Velvilia.ClasNXLite.Enums;
using Velvilia.ClasNXLite.Utility;
using Velvilia.WavefrontToolkit.Utility;
using System.ComponentModel;
using Velvilia.WaveFrontAPI;
using System.Collections.ObjectModel;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// Implements IEditableObject through the _InTxn flag and the _Snapshot field declared at the
    /// end of the class.
    /// </summary>
    public class MaskStateModel : NotificationObject, IEditableObject
    {
        BasicMaskType _BasicType;
        double _CenterX;
        double _CenterY;
        double _RadiusOrLength;
        double _Thickness;
        bool _IsHotspot;
        int _NumberHotspots;
        bool _ClearingMask;

        /// <summary>
        /// Index k of the three hotspot lists describes hotspot k+1. The constructor fills each
        /// list with five zeros so indexes 0 to 4 can be assigned without adding items.
        /// </summary>
        ObservableCollection<double> _HotspotXs;
        ObservableCollection<double> _HotspotYs;
        ObservableCollection<double> _HotspotRadOrLens;
        /// <summary>
        /// These mirror HotspotRadOrLens[0] to [4] and start at zero, like the list entries.
        /// </summary>
        double _HotspotRadOrLen1;
        double _HotspotRadOrLen2;
        double _HotspotRadOrLen3;
        double _HotspotRadOrLen4;
        double _HotspotRadOrLen5;

        //History vars
        bool _SimpleChecked;

        //Custom mask vars
        ObservableCollection<MaskData> _MaskCollection;
        MaskData _SelectedMask;
        ObservableCollection<Region> _RegionCollection;
        ObservableCollection<RegionModel> _RegionModelCollection;
        RegionModel _SelectedRegion;

        //Mask Display vars
        MaskPreviewEnum _PreviewType;
        bool _ShowMaskOutlines;
        double _Opacity;
        BitmapSource _AppliedMask;
        BitmapSource _AppliedOverlay;

        //Image resources
        BitmapSource _Overlay;
        BitmapSource _Unselected;
        BitmapSource _Selected;

        //Mask editing vars
        Frame _RawFrame;
        double _MinImageSpaceX;
        double _MaxImageSpaceX;
        double _MinImageSpaceY;
        double _MaxImageSpaceY;

        //Combo boxes        
        ObservableCollection<Tuple<int, string>> _MaskTypes;
        Tuple<int, string> _SelectedMaskType;


        /// <summary>
        /// After construction only the collections created here are non-null; RegionModelCollection
        /// and MaskTypes stay null until a caller assigns them.
        /// </summary>
        public MaskStateModel()
        {            
            MaskCollection = new ObservableCollection<MaskData>();
            RegionCollection = new ObservableCollection<Region>();
            NumberHotspots = 1;
            HotspotXs = new ObservableCollection<double>();
            HotspotYs = new ObservableCollection<double>();
            HotspotRadOrLens = new ObservableCollection<double>();
            // Creates exactly five slots, matching the five HotspotRadOrLen properties and the
            // five hotspots that SetMaskValues reads at most.
            for (int i = 0; i < 5; i++)
            {
                HotspotXs.Add(0.0);
                HotspotYs.Add(0.0);
                HotspotRadOrLens.Add(0.0);
            }

            ShowMaskOutlines = true;
            ClearingMask = false;

            #region Constructor for history vars
            
            // Writes the field directly, so the setter's copy into LastSimpleChecked does not run
            // and LastSimpleChecked keeps its default of false.
            this._SimpleChecked = true;

            #endregion

            #region Default mask settings

            Opacity = 35;

            #endregion
        }

        public BasicMaskType BasicType
        {
            get { return _BasicType; }
            set { NotifyIfModified(ref _BasicType, value); }
        }
        public double CenterX
        {
            get { return _CenterX; }
            set { NotifyIfModified(ref _CenterX, value); }
        }
        public double CenterY
        {
            get { return _CenterY; }
            set { NotifyIfModified(ref _CenterY, value); }
        }
        public double RadiusOrLength
        {
            get { return _RadiusOrLength; }
            set 
            {
                // A negative value is swapped for the current one, so the assignment leaves the
                // radius as it was. For example, with 2.0 stored, setting -1.0 keeps 2.0, while
                // 0.0 is accepted.
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._RadiusOrLength;
                }
                NotifyIfModified(ref _RadiusOrLength, newValue); 
            }
        }
        public double Thickness
        {
            get { return _Thickness; }
            set 
            {
                // Follows the same rule as RadiusOrLength: a negative value is replaced by the
                // stored thickness, and zero is allowed.
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._Thickness;
                }
                NotifyIfModified(ref _Thickness, newValue); 
            }
        }
        public bool IsHotspot
        {
            get { return _IsHotspot; }
            set { NotifyIfModified(ref _IsHotspot, value); }
        }

        /// <summary>
        /// Has no range check; SetMaskValues sets it to the mask count minus one, for example 3 for
        /// four masks.
        /// </summary>
        public int NumberHotspots
        {
            get { return _NumberHotspots; }
            set 
            {
                NotifyIfModified(ref _NumberHotspots, value); 
            }
        }
        public bool ClearingMask
        {
            get { return _ClearingMask; }
            set { NotifyIfModified(ref _ClearingMask, value); }
        }

        public ObservableCollection<double> HotspotXs
        {
            get { return _HotspotXs; }
            set { NotifyIfModified(ref _HotspotXs, value); }
        }
        public ObservableCollection<double> HotspotYs
        {
            get { return _HotspotYs; }
            set { NotifyIfModified(ref _HotspotYs, value); }
        }
        public ObservableCollection<double> HotspotRadOrLens
        {
            get { return _HotspotRadOrLens; }
            set { NotifyIfModified(ref _HotspotRadOrLens, value); }
        }
        public double HotspotRadOrLen1
        {
            get { return _HotspotRadOrLen1; }
            set
            {
                // Rejects negative values like RadiusOrLength, then copies the accepted value into
                // HotspotRadOrLens[0] so the list and this property agree. The list write happens
                // even when the value is unchanged.
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._HotspotRadOrLen1;
                }
                NotifyIfModified(ref _HotspotRadOrLen1, newValue);
                this.HotspotRadOrLens[0] = newValue;
            }
        }
        public double HotspotRadOrLen2
        {
            get { return _HotspotRadOrLen2; }
            set
            {
                // Follows the same pattern as HotspotRadOrLen1, kept in step with
                // HotspotRadOrLens[1].
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._HotspotRadOrLen2;
                }
                NotifyIfModified(ref _HotspotRadOrLen2, newValue);
                this.HotspotRadOrLens[1] = newValue;
            }
        }
        public double HotspotRadOrLen3
        {
            get { return _HotspotRadOrLen3; }
            set
            {
                // Follows the same pattern as HotspotRadOrLen1, kept in step with
                // HotspotRadOrLens[2].
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._HotspotRadOrLen3;
                }
                NotifyIfModified(ref _HotspotRadOrLen3, newValue);
                this.HotspotRadOrLens[2] = newValue;
            }
        }
        public double HotspotRadOrLen4
        {
            get { return _HotspotRadOrLen4; }
            set
            {
                // Follows the same pattern as HotspotRadOrLen1, kept in step with
                // HotspotRadOrLens[3].
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._HotspotRadOrLen4;
                }
                NotifyIfModified(ref _HotspotRadOrLen4, newValue);
                this.HotspotRadOrLens[3] = newValue;
            }
        }
        public double HotspotRadOrLen5
        {
            get { return _HotspotRadOrLen5; }
            set
            {
                // Follows the same pattern as HotspotRadOrLen1, kept in step with
                // HotspotRadOrLens[4].
                double newValue = value;
                if (newValue < 0.0)
                {
                    newValue = this._HotspotRadOrLen5;
                }
                NotifyIfModified(ref _HotspotRadOrLen5, newValue);
                this.HotspotRadOrLens[4] = newValue;
            }
        }

        public bool SimpleChecked
        {
            get { return _SimpleChecked; }
            set 
            {
                // Saves the old value on every assignment, before the change. LastSimpleChecked
                // therefore holds the value from before the latest set, even when the same value
                // is assigned again.
                LastSimpleChecked = _SimpleChecked;
                NotifyIfModified(ref _SimpleChecked, value); 
            }
        }
        /// <summary>
        /// Only the SimpleChecked setter writes this within the class.
        /// </summary>
        public bool LastSimpleChecked { get; set; }

        //Custom mask properties
        public ObservableCollection<MaskData> MaskCollection
        {
            get { return _MaskCollection; }
            set { NotifyIfModified(ref _MaskCollection, value); }
        }
        public MaskData SelectedMask
        {
            get { return _SelectedMask; }
            set { NotifyIfModified(ref _SelectedMask, value); }
        }
        public ObservableCollection<Region> RegionCollection
        {
            get { return _RegionCollection; }
            set { NotifyIfModified(ref _RegionCollection, value); }
        }
        public ObservableCollection<RegionModel> RegionModelCollection
        {
            get { return _RegionModelCollection; }
            set { NotifyIfModified(ref _RegionModelCollection, value); }
        }
        public RegionModel SelectedRegion
        {
            get { return _SelectedRegion; }
            set { NotifyIfModified(ref _SelectedRegion, value); }
        }

        //Mask Display properties
        public MaskPreviewEnum PreviewType
        {
            get { return _PreviewType; }
            set { NotifyIfModified(ref _PreviewType, value); }
        }
        public bool ShowMaskOutlines
        {
            get { return _ShowMaskOutlines; }
            set { NotifyIfModified(ref _ShowMaskOutlines, value); }
        }
        public double Opacity
        {
            get { return _Opacity; }
            set { NotifyIfModified(ref _Opacity, value); }
        }
        public BitmapSource AppliedMask
        {
            get { return _AppliedMask; }
            set { NotifyIfModified(ref _AppliedMask, value); }
        }
        public BitmapSource AppliedOverlay
        {
            get { return _AppliedOverlay; }
            set { NotifyIfModified(ref _AppliedOverlay, value); }
        }

        //Image resource properties
        public BitmapSource Overlay
        {
            get { return _Overlay; }
            set { NotifyIfModified(ref _Overlay, value); }
        }
        public BitmapSource Unselected
        {
            get { return _Unselected; }
            set { NotifyIfModified(ref _Unselected, value); }
        }
        public BitmapSource Selected
        {
            get { return _Selected; }
            set { NotifyIfModified(ref _Selected, value); }
        }

        //Mask editing properties
        public Frame RawFrame
        {
            get { return _RawFrame; }
            set { NotifyIfModified(ref _RawFrame, value); }
        }
        public double MinImageSpaceX
        {
            get { return _MinImageSpaceX; }
            set { NotifyIfModified(ref _MinImageSpaceX, value); }
        }
        public double MaxImageSpaceX
        {
            get { return _MaxImageSpaceX; }
            set { NotifyIfModified(ref _MaxImageSpaceX, value); }
        }
        public double MinImageSpaceY
        {
            get { return _MinImageSpaceY; }
            set { NotifyIfModified(ref _MinImageSpaceY, value); }
        }
        public double MaxImageSpaceY
        {
            get { return _MaxImageSpaceY; }
            set { NotifyIfModified(ref _MaxImageSpaceY, value); }
        }

        //Combo box properties
        public ObservableCollection<Tuple<int, string>> MaskTypes
        {
            get { return _MaskTypes; }
            set { NotifyIfModified(ref _MaskTypes, value); }
        }
        public Tuple<int, string> SelectedMaskType
        {
            get { return _SelectedMaskType; }
            set { NotifyIfModified(ref _SelectedMaskType, value); }
        }


        /// <summary>
        /// Reads MaskCollection into the editor fields, passing each center and each first
        /// additional parameter through Formulas.MetersToMillimeters. Each shape family expects a
        /// certain number of masks; a mismatch clears every mask through the wavefront client and
        /// returns with the fields untouched. A BasicType outside the listed cases changes nothing.
        /// </summary>
        public void SetMaskValues()
        {
            if (this.BasicType == BasicMaskType.Circle || this.BasicType == BasicMaskType.Square)
            {
                // Circle and Square need exactly one mask: its first additional parameter gives
                // RadiusOrLength, and the first region's Association gives IsHotspot.
                if (this.MaskCollection.Count != 1)
                {
                    ApiInterface.WavefrontClient.Instance.ClearAllMasks();
                    return;
                }

                CenterX = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterX);
                CenterY = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterY);
                RadiusOrLength = Formulas.MetersToMillimeters(this.MaskCollection[0].GetAdditionalParameters()[0]);
                IsHotspot = this.RegionCollection[0].Association;
            }
            else if (this.BasicType == BasicMaskType.Donut || this.BasicType == BasicMaskType.SquareDonut)
            {
                // Donut shapes need exactly two masks. The first gives the center and
                // RadiusOrLength, and the second's size minus the first's gives Thickness.
                if (this.MaskCollection.Count != 2)
                {
                    ApiInterface.WavefrontClient.Instance.ClearAllMasks();
                    return;
                }

                CenterX = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterX);
                CenterY = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterY);
                RadiusOrLength = Formulas.MetersToMillimeters(this.MaskCollection[0].GetAdditionalParameters()[0]);
                
                if (this.BasicType == BasicMaskType.Donut)
                {
                    // Thickness is the difference of the two converted parameters: values of 2 and
                    // 3 give a Thickness of 1.
                    Thickness = Formulas.MetersToMillimeters(this.MaskCollection[1].GetAdditionalParameters()[0]) - Formulas.MetersToMillimeters(this.MaskCollection[0].GetAdditionalParameters()[0]);
                }
                else
                {
                    // For the square donut the difference is halved: converted values of 4 and 6
                    // give a Thickness of 1.
                    Thickness = (Formulas.MetersToMillimeters(this.MaskCollection[1].GetAdditionalParameters()[0]) - Formulas.MetersToMillimeters(this.MaskCollection[0].GetAdditionalParameters()[0]))/2;
                }
            }
            else if (this.BasicType == BasicMaskType.CircleWithHotspots || this.BasicType == BasicMaskType.SquareWithHotspots)
            {
                // Hotspot shapes need at least the base mask at index 0; every mask from index 1
                // onward is a hotspot.
                if (this.MaskCollection.Count == 0)
                {
                    ApiInterface.WavefrontClient.Instance.ClearAllMasks();
                    return;
                }

                CenterX = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterX);
                CenterY = Formulas.MetersToMillimeters(this.MaskCollection[0].CenterY);
                RadiusOrLength = Formulas.MetersToMillimeters(this.MaskCollection[0].GetAdditionalParameters()[0]);

                if (this.MaskCollection.Count > 1)
                {
                    // For example, four masks give three hotspots, filling list slots 0 to 2 from
                    // masks 1 to 3; slots after that keep their earlier values.
                    this.NumberHotspots = this.MaskCollection.Count - 1;
                    // 6 because base mask + 5 hotspots = 6 masks = Count on MCs
                    for (int i = 1; i < Math.Min(this.MaskCollection.Count, 6); i++)
                    {
                        HotspotXs[i-1] = Formulas.MetersToMillimeters(this.MaskCollection[i].CenterX);
                        HotspotYs[i-1] = Formulas.MetersToMillimeters(this.MaskCollection[i].CenterY);
                        // through HotspotRadOrLen1..5, which keep HotspotRadOrLens and notify
                        GetType().GetProperty("HotspotRadOrLen" + i).SetValue(this, Formulas.MetersToMillimeters(this.MaskCollection[i].GetAdditionalParameters()[0]));
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot only when no edit is open, so a second BeginEdit before EndEdit or
        /// CancelEdit keeps the first snapshot.
        /// </summary>
        public void BeginEdit()
        {
            if (!_InTxn)
            {
                _Snapshot = new SnapShot<MaskStateModel>(this);
                _InTxn = true;
            }
        }

        /// <summary>
        /// Restores the snapshot taken by BeginEdit and closes the edit; with no edit open it does
        /// nothing.
        /// </summary>
        public void CancelEdit()
        {
            if (_InTxn)
            {
                _Snapshot.Restore();
                _Snapshot = null;
                _InTxn = false;
            }
        }

        /// <summary>
        /// Keeps the current values and drops the snapshot; with no edit open it does nothing.
        /// </summary>
        public void EndEdit()
        {
            if (_InTxn)
            {
                _Snapshot = null;
                _InTxn = false;
            }
        }

        /// <summary>
        /// True from BeginEdit until EndEdit or CancelEdit. _Snapshot is non-null exactly while
        /// this flag is true.
        /// </summary>
        bool _InTxn;
        SnapShot<MaskStateModel> _Snapshot;

    }

}
