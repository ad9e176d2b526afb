/*
 * Drives a mask-editing window over the wavefront client. Commands build, add, edit and delete
 * masks and set region associations through WavefrontClient.Instance, then reload the client's
 * masks and regions into MaskModel with UpdateCollections. Basic-tab commands clear every mask and
 * rebuild one shape from MaskModel's center, size, thickness and hotspot fields. Advanced-tab
 * commands open AddEllipse or AddRectangle dialogs that work in millimeters and send masks in
 * meters. A 100 ms DispatcherTimer refreshes the preview frame and redraws five bitmaps, each
 * turned into a frozen BitmapSource through a GDI handle. The constructor calls BeginEdit,
 * ApplyCommand calls EndEdit, CancelCommand calls CancelEdit, and Cleanup is the only thing that
 * stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Input;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.Enums;
using Velvilia.ClasNXLite.Windows.Masks;
using Region = Velvilia.WaveFrontAPI.Region;

namespace Velvilia.ClasNXLite.ViewModel
{
    public class MaskViewModel : NotificationObject
    {
        /// <summary>
        /// Type names compared with String.Equals, an exact, case-sensitive match. They are checked
        /// against Item2 of MaskTypes and against MaskData.TypeName, and FindMaskType uses them to
        /// look up the numeric type ID for the basic shapes.
        /// </summary>
        private static readonly String _ELLIPSE = "Ellipse";
        private static readonly String _RECTANGLE = "Rectangle";

        /// <summary>
        /// Created and started in the constructor. Each tick refreshes RawFrame and redraws every
        /// image, and only Cleanup stops it.
        /// </summary>
        private DispatcherTimer _RawFrameTimer;
        private MaskStateModel _MaskModel;

        /// <summary>
        /// Frees the GDI handle that Bitmap.GetHbitmap creates in BitmapToBitMapSource. Each timer
        /// tick makes five such conversions, so skipping this would leave five GDI objects behind
        /// per tick.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Single state object that every command and drawing helper reads and writes: shape
        /// fields, selections, collections and the generated images.
        /// </summary>
        public MaskStateModel MaskModel
        {
            get { return _MaskModel; }
            set
            {
                NotifyIfModified(ref _MaskModel, value);
            }
        }

        #region Contructor

        /// <summary>
        /// The mask controller plugin is selected before UpdateCollections reads masks and regions
        /// from the client. SetMaskValues runs after the collections are filled. SelectedMaskType
        /// defaults to the first type the client reports and stays unset when it reports none.
        /// </summary>
        public MaskViewModel(BasicMaskType basicType, MaskPreviewEnum previewType)
        {
            MaskModel = new MaskStateModel();
            MaskModel.BasicType = basicType;
            MaskModel.PreviewType = previewType;
            MaskControllerSetup();
            UpdateCollections();
            MaskModel.SetMaskValues();

            // Each tuple pairs a numeric mask type ID (Item1) with its name (Item2). FindMaskType
            // and NewMaskCommand both look types up in this collection.
            MaskModel.MaskTypes = new ObservableCollection<Tuple<int, string>>(WavefrontClient.Instance.GetMaskTypes());
            if (MaskModel.MaskTypes.Count > 0)
            {
                MaskModel.SelectedMaskType = MaskModel.MaskTypes[0];
            }

            // Opens the model's edit session. ApplyCommand closes it with EndEdit and
            // CancelCommand with CancelEdit.
            MaskModel.BeginEdit();
            _RawFrameTimer = new DispatcherTimer();
            // TimeSpan(days, hours, minutes, seconds, milliseconds) gives 100 ms, so about ten
            // preview refreshes per second. A DispatcherTimer raises Tick on its dispatcher's
            // thread, so the handler can touch MaskModel and WPF objects directly.
            _RawFrameTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _RawFrameTimer.Tick += new EventHandler(_RawFrameTimer_Tick);
            _RawFrameTimer.Start();
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Stops the preview timer. The owner has to call this when the window goes away, or ticks
        /// keep polling the client and redrawing. Nothing in this class restarts the timer
        /// afterwards.
        /// </summary>
        public void Cleanup()
        {
            if (_RawFrameTimer != null)
                _RawFrameTimer.Stop();
        }

        #endregion

        #region Commands

        #region Basic Tab Commands

        #region SwitchToSimpleCommand

        private ICommand _SwitchToSimpleCommand;

        /// <summary>
        /// Gets the SwitchToSimpleCommand.
        /// </summary>
        public ICommand SwitchToSimpleCommand
        {
            get
            {
                if (_SwitchToSimpleCommand == null)
                {
                    _SwitchToSimpleCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // When LastSimpleChecked is already set, the switch does nothing and
                            // no warning is shown.
                            if (MaskModel.LastSimpleChecked)
                                return;
                            // Switching rebuilds every mask from the basic settings, so the user
                            // confirms first. Answering No resets SimpleChecked to false; any
                            // other answer falls through to the rebuild.
                            MessageBoxResult result = MessageReporting.ShowModalMessageBox(MaskResources.SwitchToSimpleWarning, MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.No)
                            {
                                MaskModel.SimpleChecked = false;
                                return;
                            }
                            // Reuses the basic rebuild path, which clears every client mask and
                            // then creates the shape chosen by BasicType.
                            if (BasicUpdatedCommand != null)
                                BasicUpdatedCommand.Execute(null);
                        }
                    };
                }
                return _SwitchToSimpleCommand;
            }
        }

        #endregion

        #region BasicUpdatedCommand

        private ICommand _BasicUpdatedCommand;

        /// <summary>
        /// Gets the BasicUpdatedCommand.
        /// </summary>
        public ICommand BasicUpdatedCommand
        {
            get
            {
                if (_BasicUpdatedCommand == null)
                {
                    _BasicUpdatedCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                // Skipped while ClearBasicMaskCommand has ClearingMask raised. A
                                // rebuild triggered during that reset therefore does not build a
                                // shape from partly zeroed fields.
                                if (MaskModel.ClearingMask)
                                    return;
                                // The plugin is selected and every existing mask removed before a
                                // setup helper adds new ones. The helpers count the returned
                                // regions (two, three, or more than one), so they rely on the
                                // client holding only the masks they just added.
                                MaskControllerSetup();
                                WavefrontClient.Instance.ClearAllMasks();

                                // A BasicType not listed here adds no mask, so the client is left
                                // with no masks after the clear.
                                switch (MaskModel.BasicType)
                                {
                                    case BasicMaskType.Circle:
                                        CircleSetup();
                                        break;
                                    case BasicMaskType.Donut:
                                        DonutSetup();
                                        break;
                                    case BasicMaskType.CircleWithHotspots:
                                        CircleWithHotspotsSetup();
                                        break;
                                    case BasicMaskType.Square:
                                        SquareSetup();
                                        break;
                                    case BasicMaskType.SquareDonut:
                                        SquareDonutSetup();
                                        break;
                                    case BasicMaskType.SquareWithHotspots:
                                        SquareWithHotspotsSetup();
                                        break;
                                }

                                // Re-reads masks and regions after the helper changed
                                // associations, so RegionModelCollection reflects them. DrawImages
                                // repaints at once instead of waiting for the next timer tick.
                                UpdateCollections();
                                DrawImages();
                            }
                            catch (WavefrontAPIException ex)
                            {
                                // Only WavefrontAPIException is caught. Masks already added before
                                // the failure stay on the client.
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _BasicUpdatedCommand;
            }
        }

        #endregion

        #region ClearBasicMaskCommand

        private ICommand _ClearBasicMaskCommand;

        /// <summary>
        /// Gets the ClearBasicMaskCommand.
        /// </summary>
        public ICommand ClearBasicMaskCommand
        {
            get
            {
                if (_ClearBasicMaskCommand == null)
                {
                    _ClearBasicMaskCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Raised first so BasicUpdatedCommand ignores rebuilds while the six
                            // fields below are reset. Because the catch does not rethrow, it is
                            // lowered again after a WavefrontAPIException too.
                            MaskModel.ClearingMask = true;
                            try
                            {
                                MaskModel.CenterX = 0.0d;
                                MaskModel.CenterY = 0.0d;
                                MaskModel.RadiusOrLength = 0.0d;
                                MaskModel.Thickness = 0.0d;
                                MaskModel.IsHotspot = false;
                                MaskModel.NumberHotspots = 1;
                                // Removes the client masks without rebuilding anything.
                                // UpdateCollections then reloads the now empty mask list and
                                // whatever regions the client reports, and the next timer tick
                                // redraws the images.
                                WavefrontClient.Instance.ClearAllMasks();
                                UpdateCollections();
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                            MaskModel.ClearingMask = false;
                        }
                    };
                }
                return _ClearBasicMaskCommand;
            }
        }

        #endregion

        #endregion

        #region Advanced Tab

        #region DeleteAllCommand

        private ICommand _DeleteAllCommand;


        /// <summary>
        /// Gets the DeleteAllCommand.
        /// </summary>
        public ICommand DeleteAllCommand
        {
            get
            {
                if (_DeleteAllCommand == null)
                {
                    _DeleteAllCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                // Clears every mask whatever tab is in use and reloads the
                                // collections; no confirmation is asked.
                                WavefrontClient.Instance.ClearAllMasks();
                                UpdateCollections();
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _DeleteAllCommand;
            }
        }

        #endregion

        #region DeleteCommand

        private ICommand _DeleteCommand;

        /// <summary>
        /// Gets the DeleteCommand.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                // Without a selected mask the user is told, and nothing is sent to
                                // the client.
                                if (MaskModel.SelectedMask == null)
                                {
                                    MessageReporting.ShowModalMessageBox(MaskResources.NoMaskSelectedText);
                                    return;
                                }
                                // Removes the mask by its MaskID, then reloads the collections
                                // from the client.
                                WavefrontClient.Instance.ClearMask(MaskModel.SelectedMask.MaskID);
                                UpdateCollections();
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _DeleteCommand;
            }
        }

        #endregion

        #region NewMaskCommand

        private ICommand _NewMaskCommand;

        /// <summary>
        /// Gets the NewMaskCommand.
        /// </summary>
        public ICommand NewMaskCommand
        {
            get
            {
                if (_NewMaskCommand == null)
                {
                    _NewMaskCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                // A null mask type reuses the no-mask-selected message and stops
                                // before any dialog opens.
                                if (MaskModel.SelectedMaskType == null)
                                {
                                    MessageReporting.ShowModalMessageBox(MaskResources.NoMaskSelectedText);
                                    return;
                                }
                                MaskData addingMask = null;
                                // The dialog is chosen by the type's name, and the new MaskData
                                // takes the type ID from Item1 and the name from Item2. Each
                                // dialog value goes through MillimetersToMeters, so a 2.5 mm
                                // radius becomes 0.0025 m. Ellipse parameters are radius A then
                                // radius B.
                                if (MaskModel.SelectedMaskType.Item2.Equals(_ELLIPSE))
                                {
                                    AddEllipse ae = new AddEllipse();

                                    ae.ShowDialog();
                                    // DialogResult is a nullable bool and is true only when the
                                    // dialog was accepted. Cancelling or closing leaves addingMask
                                    // null.
                                    if (ae.DialogResult == true && (bool)ae.DialogResult)
                                    {
                                        addingMask = new WaveFrontAPI.MaskData(
                                        -1, //Don't Set,
                                        MaskModel.SelectedMaskType.Item1,
                                        MaskModel.SelectedMaskType.Item2,
                                        //Meters = Millimeters * (1 / 1000)
                                        Formulas.MillimetersToMeters(ae.CenterX),
                                        Formulas.MillimetersToMeters(ae.CenterY),
                                        new List<double>() { Formulas.MillimetersToMeters(ae.RadiusA), Formulas.MillimetersToMeters(ae.RadiusB) });
                                    }
                                }
                                else
                                    if (MaskModel.SelectedMaskType.Item2.Equals(_RECTANGLE))
                                    {
                                        AddRectangle ar = new AddRectangle();

                                        ar.ShowDialog();
                                        // Rectangle parameters are width then height, the order
                                        // the overlay drawings read back as indices 0 and 1.
                                        if (ar.DialogResult == true && (bool)ar.DialogResult)
                                        {
                                            addingMask = new WaveFrontAPI.MaskData(
                                            -1, //Don't Set,
                                            MaskModel.SelectedMaskType.Item1,
                                            MaskModel.SelectedMaskType.Item2,
                                            //Meters = Millimeters * (1 / 1000)
                                            Formulas.MillimetersToMeters(ar.CenterX),
                                            Formulas.MillimetersToMeters(ar.CenterY),
                                            new List<double>() { Formulas.MillimetersToMeters(ar.RectWidth), Formulas.MillimetersToMeters(ar.RectHeight) });
                                        }
                                    }
                                    else
                                    {
                                        // Any type name other than the two known ones is rejected,
                                        // and no dialog opens.
                                        MessageReporting.ShowModalMessageBox(MaskResources.InvalidMaskText);
                                        return;
                                    }

                                // A cancelled dialog leaves addingMask null, which skips both the
                                // add and the reload.
                                if (addingMask != null)
                                {
                                    WavefrontClient.Instance.AddMask(addingMask);
                                    UpdateCollections();
                                }
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _NewMaskCommand;
            }
        }

        #endregion

        #region EditMaskCommand

        private ICommand _EditMaskCommand;

        /// <summary>
        /// Gets the EditMaskCommand.
        /// </summary>
        public ICommand EditMaskCommand
        {
            get
            {
                if (_EditMaskCommand == null)
                {
                    _EditMaskCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                if (MaskModel.SelectedMask == null)
                                {
                                    MessageReporting.ShowModalMessageBox(MaskResources.NoMaskSelectedText);
                                    return;
                                }

                                MaskData addingMask = null;
                                // The selected mask's values are in meters and are converted to
                                // millimeters to prefill the dialog, so a CenterX of 0.0012 m
                                // shows as 1.2 mm. GetAdditionalParameters must hold at least two
                                // values; here they are radii A and B.
                                if (MaskModel.SelectedMask.TypeName.Equals(_ELLIPSE))
                                {
                                    AddEllipse ae = new AddEllipse();
                                    ae.CenterX = Formulas.MetersToMillimeters(MaskModel.SelectedMask.CenterX);
                                    ae.CenterY = Formulas.MetersToMillimeters(MaskModel.SelectedMask.CenterY);
                                    ae.RadiusA = Formulas.MetersToMillimeters(MaskModel.SelectedMask.GetAdditionalParameters()[0]);
                                    ae.RadiusB = Formulas.MetersToMillimeters(MaskModel.SelectedMask.GetAdditionalParameters()[1]);
                                    ae.ShowDialog();
                                    if (ae.DialogResult == true && (bool)ae.DialogResult)
                                    {
                                        addingMask = new WaveFrontAPI.MaskData(
                                        -1, //Don't Set,
                                        MaskModel.SelectedMask.Type,
                                        MaskModel.SelectedMask.TypeName,
                                        //Meters = Millimeters * (1 / 1000)
                                        Formulas.MillimetersToMeters(ae.CenterX),
                                        Formulas.MillimetersToMeters(ae.CenterY),
                                        new List<double>() { Formulas.MillimetersToMeters(ae.RadiusA), Formulas.MillimetersToMeters(ae.RadiusB) });
                                    }
                                }
                                else
                                    if (MaskModel.SelectedMask.TypeName.Equals(_RECTANGLE))
                                    {
                                        AddRectangle ar = new AddRectangle();
                                        // Prefill uses width and height from parameter indices 0
                                        // and 1, converted from meters to millimeters.
                                        ar.CenterX = Formulas.MetersToMillimeters(MaskModel.SelectedMask.CenterX);
                                        ar.CenterY = Formulas.MetersToMillimeters(MaskModel.SelectedMask.CenterY);
                                        ar.RectWidth = Formulas.MetersToMillimeters(MaskModel.SelectedMask.GetAdditionalParameters()[0]);
                                        ar.RectHeight = Formulas.MetersToMillimeters(MaskModel.SelectedMask.GetAdditionalParameters()[1]);
                                        ar.ShowDialog();
                                        if (ar.DialogResult == true && (bool)ar.DialogResult)
                                        {
                                            addingMask = new WaveFrontAPI.MaskData(
                                            -1, //Don't Set,
                                            MaskModel.SelectedMask.Type,
                                            MaskModel.SelectedMask.TypeName,
                                            //Meters = Millimeters * (1 / 1000)
                                            Formulas.MillimetersToMeters(ar.CenterX),
                                            Formulas.MillimetersToMeters(ar.CenterY),
                                            new List<double>() { Formulas.MillimetersToMeters(ar.RectWidth), Formulas.MillimetersToMeters(ar.RectHeight) });
                                        }
                                    }
                                    else
                                    {
                                        MessageReporting.ShowModalMessageBox(MaskResources.InvalidMaskText);
                                        return;
                                    }

                                // A cancelled dialog ends here, and the original mask is left
                                // untouched.
                                if (addingMask == null)
                                    return;
                                // Editing is done as remove then add. The old mask is cleared by
                                // its ID, and a new mask with the edited values is added with the
                                // original type ID and name. If AddMask throws after ClearMask
                                // succeeded, the old mask is already gone when the error is shown.
                                WavefrontClient.Instance.ClearMask(MaskModel.SelectedMask.MaskID);
                                WavefrontClient.Instance.AddMask(addingMask);
                                UpdateCollections();
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _EditMaskCommand;
            }
        }

        #endregion 

        #region UpdateRegionCommand

        private ICommand _UpdateRegionCommand;

        /// <summary>
        /// Gets the UpdateRegionCommand.
        /// </summary>
        public ICommand UpdateRegionCommand
        {
            get
            {
                if (_UpdateRegionCommand == null)
                {
                    _UpdateRegionCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            try
                            {
                                // The ID is saved first because UpdateCollections fills
                                // RegionModelCollection with newly created RegionModel objects.
                                // The selection is then restored by matching RegionID. A selected
                                // region is required.
                                UInt32 regionId = MaskModel.SelectedRegion.RegionID;
                                // Sends the Association value currently held by the selected
                                // RegionModel.
                                WavefrontClient.Instance.SetRegionAssociation(MaskModel.SelectedRegion.RegionID, MaskModel.SelectedRegion.Association);
                                UpdateCollections();
                                // If no region with the saved ID comes back, SelectedRegion keeps
                                // referring to the old object.
                                foreach (RegionModel region in MaskModel.RegionModelCollection)
                                {
                                    if (region.RegionID == regionId)
                                    {
                                        MaskModel.SelectedRegion = region;
                                        break;
                                    }
                                }
                            }
                            catch (WavefrontAPIException ex)
                            {
                                MessageReporting.ShowModalMessageBox(ex.Message);
                            }
                        }
                    };
                }
                return _UpdateRegionCommand;
            }
        }

        #endregion

        #endregion

        #region Apply Commands

        #region ApplyCommand

        private ICommand _ApplyCommand;

        /// <summary>
        /// Gets the ApplyCommand.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                if (_ApplyCommand == null)
                {
                    _ApplyCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Ends the edit session opened in the constructor, then closes the
                            // window. RoutedCommand.Execute with a null target starts routing from
                            // the element with keyboard focus, so a handler up that element tree
                            // performs the close.
                            MaskModel.EndEdit();
                            SystemCommands.CloseWindowCommand.Execute(true, null);
                        }
                    };
                }
                return _ApplyCommand;
            }
        }

        #endregion

        #region  CancelCommand

        private ICommand _CancelCommand;

        /// <summary>
        /// Gets the  CancelCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // CancelEdit runs first, so BasicUpdatedCommand rebuilds the client
                            // masks from the model's basic values as they stand after the cancel.
                            // That rebuild clears every mask, which also removes masks added on
                            // the advanced tab. The window then closes.
                            MaskModel.CancelEdit();
                            if (BasicUpdatedCommand != null)
                                BasicUpdatedCommand.Execute(null);
                            SystemCommands.CloseWindowCommand.Execute(true, null);
                        }
                    };
                }
                return _CancelCommand;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Mask Helpers

        /// <summary>
        /// Selects the client's mask controller plugin by name. It runs in the constructor and at
        /// the start of each basic rebuild.
        /// </summary>
        private void MaskControllerSetup()
        {
            WavefrontClient.Instance.SetMaskControllerPlugin("Simple Mask Controller");
        }


        /// <summary>
        /// Searches MaskTypes in order for an exact name match and returns the first matching ID,
        /// or -1 when none matches. For example, with MaskTypes [(0, "Ellipse"), (1, "Rectangle")],
        /// asking for "Rectangle" returns 1.
        /// </summary>
        private Int32 FindMaskType(String typeName)
        {
            foreach (Tuple<Int32, String> type in MaskModel.MaskTypes)
            {
                if (type.Item2.Equals(typeName))
                {
                    return type.Item1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds one circular ellipse mask with both radii equal to RadiusOrLength, centered at
        /// CenterX and CenterY, all converted from millimeters to meters. When the client then
        /// reports exactly two regions, index 1 is associated normally, or index 0 when IsHotspot
        /// is set. Any other region count leaves the client's associations as they are.
        /// </summary>
        private void CircleSetup()
        {
            Int32 maskType = FindMaskType(_ELLIPSE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            // The name is left empty, and the type ID from FindMaskType identifies the shape.
            MaskData circleMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(circleMask);

            // Reloaded here, before BasicUpdatedCommand calls UpdateCollections, because the
            // region IDs passed to SetRegionAssociation must come from the fresh GetRegions
            // result.
            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            if (MaskModel.RegionCollection.Count == 2)
            {
                if (MaskModel.IsHotspot)
                {
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, true);
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, false);
                }
                else
                {
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, true);
                }
            }
        }

        /// <summary>
        /// Adds two concentric circles: inner radius RadiusOrLength and outer radius RadiusOrLength
        /// + Thickness. For 2 mm and 0.5 mm the radii are 0.002 m and 0.0025 m. When exactly three
        /// regions come back, only index 2 is associated; any other count leaves associations
        /// untouched.
        /// </summary>
        private void DonutSetup()
        {
            Int32 maskType = FindMaskType(_ELLIPSE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            MaskData circleMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(circleMask);

            additionalParameters.Clear();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength + MaskModel.Thickness));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength + MaskModel.Thickness));

            circleMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(circleMask);

            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            if (MaskModel.RegionCollection.Count == 3)
            {
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[2].RegionID, true);
            }
        }

        /// <summary>
        /// Adds the main circle, then NumberHotspots more circles, the i-th using
        /// HotspotRadOrLens[i], HotspotXs[i] and HotspotYs[i]. Those lists must hold at least
        /// NumberHotspots entries or indexing throws. With NumberHotspots 0, only the main circle
        /// is added.
        /// </summary>
        private void CircleWithHotspotsSetup()
        {
            Int32 maskType = FindMaskType(_ELLIPSE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            MaskData circleMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(circleMask);

            for (int i = 0; i < MaskModel.NumberHotspots; i++)
            {
                additionalParameters.Clear();
                additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.HotspotRadOrLens[i]));
                additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.HotspotRadOrLens[i]));

                circleMask = new MaskData(-1, maskType, String.Empty,
                    Formulas.MillimetersToMeters(MaskModel.HotspotXs[i]),
                    Formulas.MillimetersToMeters(MaskModel.HotspotYs[i]),
                    additionalParameters);
                WavefrontClient.Instance.AddMask(circleMask);
            }

            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            // With two or more regions, only index 1 is associated, and index 0 and every index
            // from 2 up are not. If four regions come back, the associations are false, true,
            // false, false. One region or none leaves associations untouched.
            if (MaskModel.RegionCollection.Count > 1)
            {
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, true);
                for (int i = 2; i < MaskModel.RegionCollection.Count; i++)
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[i].RegionID, false);
            }
        }

        /// <summary>
        /// Same as CircleSetup but with the Rectangle type: a square whose width and height both
        /// equal RadiusOrLength, using the same two-region rule driven by IsHotspot.
        /// </summary>
        private void SquareSetup()
        {
            Int32 maskType = FindMaskType(_RECTANGLE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            MaskData squareMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(squareMask);

            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            if (MaskModel.RegionCollection.Count == 2)
            {
                if (MaskModel.IsHotspot)
                {
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, true);
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, false);
                }
                else
                {
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, true);
                }
            }
        }
        
        /// <summary>
        /// Inner square side is RadiusOrLength and outer side is RadiusOrLength + 2 × Thickness, so
        /// the band is Thickness wide on each side; DonutSetup instead adds Thickness once to a
        /// radius. For 4 mm and 0.5 mm the sides are 0.004 m and 0.005 m. Three regions get false,
        /// false, true.
        /// </summary>
        private void SquareDonutSetup()
        {
            Int32 maskType = FindMaskType(_RECTANGLE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            MaskData squareMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(squareMask);


            additionalParameters.Clear();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength + (MaskModel.Thickness * 2.0d)));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength + (MaskModel.Thickness * 2.0d)));

            squareMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(squareMask);

            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            if (MaskModel.RegionCollection.Count == 3)
            {
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[2].RegionID, true);
            }
        }
        
        /// <summary>
        /// Rectangle version of CircleWithHotspotsSetup. Each hotspot is a square of side
        /// HotspotRadOrLens[i] at HotspotXs[i], HotspotYs[i], and regions get the same association
        /// rule.
        /// </summary>
        private void SquareWithHotspotsSetup()
        {
            Int32 maskType = FindMaskType(_RECTANGLE);
            List<double> additionalParameters = new List<Double>();
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));
            additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.RadiusOrLength));

            MaskData squareMask = new MaskData(-1, maskType, String.Empty,
                Formulas.MillimetersToMeters(MaskModel.CenterX),
                Formulas.MillimetersToMeters(MaskModel.CenterY),
                additionalParameters);
            WavefrontClient.Instance.AddMask(squareMask);


            for (int i = 0; i < MaskModel.NumberHotspots; i++)
            {
                additionalParameters.Clear();
                additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.HotspotRadOrLens[i]));
                additionalParameters.Add(Formulas.MillimetersToMeters(MaskModel.HotspotRadOrLens[i]));

                squareMask = new MaskData(-1, maskType, String.Empty,
                    Formulas.MillimetersToMeters(MaskModel.HotspotXs[i]),
                    Formulas.MillimetersToMeters(MaskModel.HotspotYs[i]),
                    additionalParameters);
                WavefrontClient.Instance.AddMask(squareMask);
            }

            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            if (MaskModel.RegionCollection.Count > 1)
            {
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[0].RegionID, false);
                WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[1].RegionID, true);
                for (int i = 2; i < MaskModel.RegionCollection.Count; i++)
                    WavefrontClient.Instance.SetRegionAssociation(MaskModel.RegionCollection[i].RegionID, false);
            }
        }


        #endregion 

        #region Drawing helpers
        /// <summary>
        /// Half extent in millimeters is lenslet count × lenslet size / PhysMag / 2, rounded to two
        /// decimals. For example, 32 lenslets of 0.0001 m with PhysMag 1 give 0.0032 m / 2 = 0.0016
        /// m, or 1.6 mm, so image space runs from -1.6 to 1.6. These half extents scale the
        /// overlays; the region images use one pixel per lenslet.
        /// </summary>
        private void DrawImages()
        {
            WavefrontSensor sensor = WavefrontClient.Instance.GetWavefrontSensor();
            double physX = Math.Round(Formulas.MetersToMillimeters(((sensor.NumLensletsX * sensor.LensletSizeX) / sensor.PhysMag) / 2.0d), 2);
            double physY = Math.Round(Formulas.MetersToMillimeters(((sensor.NumLensletsY * sensor.LensletSizeY) / sensor.PhysMag) / 2.0d), 2);
            MaskModel.MinImageSpaceX = -physX;
            MaskModel.MaxImageSpaceX = physX;

            MaskModel.MinImageSpaceY = -physY;
            MaskModel.MaxImageSpaceY = physY;

            // Cast to int for the bitmap sizes and for splitting a linear lenslet index into a
            // column and a row.
            int lensletsX = (int)sensor.NumLensletsX;
            int lensletsY = (int)sensor.NumLensletsY;

            DrawApplied(lensletsX, lensletsY);
            DrawAppliedOverlay(lensletsX, lensletsY, physX, physY);
            DrawOverlay(lensletsX, lensletsY, physX, physY);
            DrawSelectedImage(lensletsX, lensletsY);
            DrawUnselectedImage(lensletsX, lensletsY);
        }

        /// <summary>
        /// Shades the lenslets of unassociated regions with diagonal stripes; associated regions
        /// and unused pixels stay fully transparent. A lenslet index maps to column index %
        /// lensletsX and row index / lensletsX, so with 32 columns lenslet 70 is column 6, row 2.
        /// </summary>
        private void DrawApplied(int lensletsX, int lensletsY)
        {
            Bitmap bitmap = new Bitmap(lensletsX, lensletsY);
            var graphics = System.Drawing.Graphics.FromImage(bitmap);
            // Cleared to fully transparent black, so only the pixels set below become visible.
            graphics.Clear(System.Drawing.Color.FromArgb(0, System.Drawing.Color.Black));

            foreach (Region region in MaskModel.RegionCollection)
            {
                if (!region.Association)
                {
                    foreach (int lenslet in region.Contained)
                    {
                        int i = lenslet % lensletsX;
                        int j = lenslet / lensletsX;
                        // (i + j) % 5 forms diagonal bands: 0 and 1 are black, 2 to 4 are white,
                        // so two of every five diagonals are dark; lenslet (6, 2) gives 8 % 5 = 3,
                        // white. Alpha treats Opacity as a percentage of 255, so a floating-point
                        // Opacity of 50 gives 127.5, truncated to 127.
                        int stripe = (i + j) % 5;
                        if (stripe == 0 || stripe == 1)
                            bitmap.SetPixel(i, j, System.Drawing.Color.FromArgb((int)(255 * (MaskModel.Opacity / 100)), 0, 0, 0));
                        else
                            bitmap.SetPixel(i, j, System.Drawing.Color.FromArgb((int)(255 * (MaskModel.Opacity / 100)), 255, 255, 255));
                    }
                }
            }
            // The source is converted before the GDI+ objects are disposed, since they are not
            // needed once the pixels are copied.
            MaskModel.AppliedMask = BitmapToBitMapSource(bitmap);
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Draws every mask outline in white on an image eight times the lenslet grid. The ratio is
        /// pixels per millimeter: 32 × 8 = 256 px over 2 × 1.6 mm gives 80 px/mm. Adding the half
        /// extent moves the origin from the sensor center to the top-left corner. Negating the Y
        /// center flips it, because bitmap rows grow downward.
        /// </summary>
        private void DrawAppliedOverlay(int lensletsX, int lensletsY, double halfWidth, double halfHeight)
        {
            //Increaase image Detail
            int detailIncrease = 8;
            Bitmap bitmap = new Bitmap(lensletsX * detailIncrease, lensletsY * detailIncrease);
            var graphics = System.Drawing.Graphics.FromImage(bitmap);

            float horizontalRatio = (float)((lensletsX * detailIncrease) / (halfWidth * 2.0d));
            float verticalRatio = (float)((lensletsY * detailIncrease) / (halfHeight * 2.0d));

            foreach (MaskData mask in MaskModel.MaskCollection)
            {
                // Types are matched by fixed IDs here rather than through FindMaskType, and masks
                // with any other type ID are not drawn.
                if (mask.Type == 1) //Rectangle
                {
                    float width = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[0]));
                    float height = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[1]));
                    float xCenter = ((float)Formulas.MetersToMillimeters(mask.CenterX));
                    float yCenter = ((float)Formulas.MetersToMillimeters(mask.CenterY));

                    // Rectangle parameters are full width and height, so the top-left corner is
                    // the center minus half of each.
                    float graphx = (float)((xCenter - (width / 2) + halfWidth) * horizontalRatio);
                    float graphy = (float)((-yCenter - (height / 2) + halfHeight) * verticalRatio);

                    graphics.DrawRectangle(System.Drawing.Pens.White,
                        graphx,
                        graphy,
                        (width * horizontalRatio),
                        (height * verticalRatio));
                }
                else if (mask.Type == 0) //Ellipse
                {
                    float radX = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[0]));
                    float radY = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[1]));
                    float xCenter = ((float)Formulas.MetersToMillimeters(mask.CenterX));
                    float yCenter = ((float)Formulas.MetersToMillimeters(mask.CenterY));

                    // Ellipse parameters are radii, so the box starts one radius left and up and
                    // is two radii wide. A 0.4 mm circle at (0.5, 0.2) mm, with 80 px/mm and half
                    // extent 1.6, gives x = (0.5 - 0.4 + 1.6) × 80 = 136, y = (-0.2 - 0.4 + 1.6) ×
                    // 80 = 80, and a 64 px box.
                    float graphx = (float)((xCenter - radX + halfWidth) * horizontalRatio);
                    float graphy = (float)((-yCenter - radY + halfHeight) * verticalRatio);

                    graphics.DrawEllipse(System.Drawing.Pens.White,
                        graphx,
                        graphy,
                        (2 * radX * horizontalRatio),
                        (2 * radY * verticalRatio));
                }
            }
            MaskModel.AppliedOverlay = BitmapToBitMapSource(bitmap);
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Uses the same geometry as DrawAppliedOverlay, but in black. The mask whose MaskID
        /// matches SelectedMask gets a 3 px pen so it stands out from the 1 px outlines.
        /// </summary>
        private void DrawOverlay(int lensletsX, int lensletsY, double halfWidth, double halfHeight)
        {
            //Increaase image Detail
            int detailIncrease = 8;
            Bitmap bitmap = new Bitmap(lensletsX * detailIncrease, lensletsY * detailIncrease);
            var graphics = System.Drawing.Graphics.FromImage(bitmap);

            // Pens.Black is a shared system pen and must not be disposed. Only the pen created on
            // the next line is disposed at the end.
            System.Drawing.Pen unSelectedPen = System.Drawing.Pens.Black;
            System.Drawing.Pen selectedPen = new System.Drawing.Pen(System.Drawing.Color.Black, 3);

            float horizontalRatio = (float)((lensletsX * detailIncrease) / (halfWidth * 2.0d));
            float verticalRatio = (float)((lensletsY * detailIncrease) / (halfHeight * 2.0d));

            foreach (MaskData mask in MaskModel.MaskCollection)
            {
                System.Drawing.Pen usePen = unSelectedPen;
                if (MaskModel.SelectedMask != null && mask.MaskID == MaskModel.SelectedMask.MaskID)
                    usePen = selectedPen;

                if (mask.Type == 1) //Rectangle
                {
                    float width = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[0]));
                    float height = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[1]));
                    float xCenter = ((float)Formulas.MetersToMillimeters(mask.CenterX));
                    float yCenter = ((float)Formulas.MetersToMillimeters(mask.CenterY));

                    float graphx = (float)((xCenter - (width / 2) + halfWidth) * horizontalRatio);
                    float graphy = (float)((-yCenter - (height / 2) + halfHeight) * verticalRatio);

                    
                    graphics.DrawRectangle(usePen,
                        graphx,
                        graphy,
                        (width * horizontalRatio),
                        (height * verticalRatio));
                }
                else if (mask.Type == 0) //Ellipse
                {
                    float radX = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[0]));
                    float radY = ((float)Formulas.MetersToMillimeters(mask.GetAdditionalParameters()[1]));
                    float xCenter = ((float)Formulas.MetersToMillimeters(mask.CenterX));
                    float yCenter = ((float)Formulas.MetersToMillimeters(mask.CenterY));

                    float graphx = (float)((xCenter - radX + halfWidth) * horizontalRatio);
                    float graphy = (float)((-yCenter - radY + halfHeight) * verticalRatio);

                    graphics.DrawEllipse(usePen,
                        graphx,
                        graphy,
                        (2 * radX * horizontalRatio),
                        (2 * radY * verticalRatio));
                }
            }
            MaskModel.Overlay = BitmapToBitMapSource(bitmap);
            selectedPen.Dispose();
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Paints each region's lenslets in one color: gray when Association is false, a second
        /// color when it is true. Lenslets that belong to no region are never set.
        /// </summary>
        private void DrawUnselectedImage(int lensletsX, int lensletsY)
        {
            Bitmap bitmap = new Bitmap(lensletsX, lensletsY);
            foreach (Region region in MaskModel.RegionCollection)
            {
                System.Drawing.Color unSelectedColor = System.Drawing.Color.FromArgb(128, 128, 128);
                if (region.Association)
                    unSelectedColor = System.Drawing.Color.FromArgb(38, 127, 0);
                foreach (int lenslet in region.Contained)
                {
                    int i = lenslet % lensletsX;
                    int j = lenslet / lensletsX;
                    bitmap.SetPixel(i, j, unSelectedColor);
                }
            }
            MaskModel.Unselected = BitmapToBitMapSource(bitmap);
            bitmap.Dispose();
        }

        /// <summary>
        /// Works like DrawUnselectedImage, but the region whose RegionID matches SelectedRegion
        /// gets a lighter variant of its color, whether associated or not. The match is by ID
        /// because SelectedRegion is a RegionModel while the loop walks Region objects.
        /// </summary>
        private void DrawSelectedImage(int lensletsX, int lensletsY)
        {
            Bitmap bitmap = new Bitmap(lensletsX, lensletsY);
            foreach (Region region in MaskModel.RegionCollection)
            {
                System.Drawing.Color selectedColor = System.Drawing.Color.FromArgb(128, 128, 128);

                if (MaskModel.SelectedRegion != null && region.RegionID == MaskModel.SelectedRegion.RegionID)
                {
                    selectedColor = System.Drawing.Color.FromArgb(204, 204, 204);
                    if (region.Association)
                        selectedColor = System.Drawing.Color.FromArgb(57, 191, 0);
                }
                else if (region.Association)
                    selectedColor = System.Drawing.Color.FromArgb(38, 127, 0);

                foreach (int lenslet in region.Contained)
                {
                    int i = lenslet % lensletsX;
                    int j = lenslet / lensletsX;
                    bitmap.SetPixel(i, j, selectedColor);
                }
            }
            MaskModel.Selected = BitmapToBitMapSource(bitmap);
            bitmap.Dispose();
        }

        /// <summary>
        /// GetHbitmap creates a new GDI bitmap handle that the caller must free.
        /// CreateBitmapSourceFromHBitmap copies its pixels into a WPF source of the same size, so
        /// the handle can be deleted right after. Freeze makes the source read-only and usable from
        /// other threads.
        /// </summary>
        private BitmapSource BitmapToBitMapSource(Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(bitmap.Width, bitmap.Height));
            source.Freeze();
            DeleteObject(hBitmap);
            return source;
        }
        #endregion 

        #region Helpers
        void _RawFrameTimer_Tick(object sender, EventArgs e)
        {
            // Sets RawFrame by PreviewType, then redraws all five images on every tick. A
            // PreviewType other than these three leaves RawFrame as it was.
            switch (MaskModel.PreviewType)
            {
                case MaskPreviewEnum.LiveImage:
                    MaskModel.RawFrame = WavefrontClient.Instance.GetCurrentRawFrame();
                    break;
                case MaskPreviewEnum.LoadedImage:
                    // Uses the first raw frame of the current measurement, or none when the
                    // measurement holds no frames.
                    WavefrontData data = WavefrontClient.Instance.GetCurrentMeasurement();
                    if (data.RawFrames.Count > 0)
                    {
                        MaskModel.RawFrame = data.RawFrames[0];
                    }
                    else
                    {
                        MaskModel.RawFrame = null;
                    }
                    break;
                case MaskPreviewEnum.NoImage:
                    MaskModel.RawFrame = null;
                    break;
            }
            DrawImages();
        }

        /// <summary>
        /// Reloads masks and regions into new collections and wraps each Region in a new
        /// RegionModel, in the same order. References held elsewhere, such as SelectedRegion, then
        /// no longer point into the new collection, which is why UpdateRegionCommand re-selects by
        /// ID.
        /// </summary>
        private void UpdateCollections()
        {
            MaskModel.MaskCollection = new ObservableCollection<MaskData>(WavefrontClient.Instance.GetMasks());
            MaskModel.RegionCollection = new ObservableCollection<Region>(WavefrontClient.Instance.GetRegions());
            
            ObservableCollection<RegionModel> regionCollection = new ObservableCollection<RegionModel>();
            foreach (Region region in MaskModel.RegionCollection)
            {
                regionCollection.Add(new RegionModel(region));
            }
            MaskModel.RegionModelCollection = regionCollection;
        }
        #endregion

    }
}
