/*
 * Drives a step-by-step wavefront sensor alignment wizard and keeps its bound display models
 * filled with live results. The constructor configures the API, loads reference and image files,
 * builds five step controls that share this instance as DataContext, and starts a 500 ms timer.
 * Each tick that finds no measurement running calls AcquireMeasurement on a worker thread, which
 * starts Acquire and polls until _Waiting is cleared. The API completion handlers chain acquire,
 * noise filtering, centroids, deviation angles and modal wavefront, each starting the next stage
 * on success and clearing _Waiting on failure. When the wavefront stage succeeds, the current
 * calculation is pulled and beam center, pointing, spot radii, peak-to-valley and the
 * five-centroid and aperture displays are derived from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Velvilia.WavefrontToolkit.Utility;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Controls;
using Velvilia.WavefrontToolkit.Controls.Components;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using Velvilia.AlignmentWizard.Models;
using Velvilia.AlignmentWizard.Steps;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Linq;
using Frame = Velvilia.WaveFrontAPI.Frame;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Velvilia.AlignmentWizard
{
    /// <summary>
    /// Serves as DataContext for the action panel and for every step control, so all binding paths
    /// in InitUI and the Bind methods resolve against its public properties; each property setter
    /// goes through NotifyIfModified from the base class.
    /// </summary>
    public class AlignmentViewModel : NotificationObject
    {
        //------- Constant variables -------
        private const int DECIMAL_PLACES = 4;
        private const double PI = Math.PI;
        /// <summary>
        /// The Next button label also serves as state: DoNextClick compares WizMo.NextText with
        /// this value to decide between closing the window and advancing a step.
        /// </summary>
        private const string _FINISH = "Finish";
        private const string _NEXT = "Next";
        
        //------- Calculation variables -------
        private WaveFrontAPI.WaveFrontAPI _WFAPI;
        /// <summary>
        /// Latest calculation result, stored by PullNewDataPoint and read by SetRange, the
        /// Calculate methods and UpdateBeamDisplay; it must be set before any of them run.
        /// </summary>
        private WavefrontData _WData;
        /// <summary>
        /// Holds _WData.AOICollection and is indexed in parallel with _Reference.ImageSpace and
        /// with the list from ComputeBooleanWeighting in CalculateSpotRadius.
        /// </summary>
        private List<AOI> _AOIs;
        /// <summary>
        /// Step controls in display order; a position in this list equals the WizMo.ActiveStep
        /// value that shows that control.
        /// </summary>
        private List<UserControl> _AlignmentControls;
        /// <summary>
        /// Reference read once in the constructor after LoadRef; its AOICollection feeds
        /// UpdateFiveCents on each acquire, and its ImageSpace positions are the lenslet locations
        /// used for the spot second moments.
        /// </summary>
        private Reference _Reference;
        /// <summary>
        /// Camera properties refreshed by PullNewDataPoint; their pixel sizes convert pixel
        /// positions into the physical units shown by SetRange and CalculateBeamCenter.
        /// </summary>
        private CameraProperties _Props; 
        /// <summary>
        /// Status of the most recent API event; every handler overwrites it, so it reflects only
        /// the last stage that reported.
        /// </summary>
        private CommandStatus _APIStatus;
        /// <summary>
        /// Calibration centroids that ComputeLensletRotation subtracts from measured peaks, indexed
        /// in parallel with its AOI array.
        /// </summary>
        private Centroid[] Cal_data;
        /// <summary>
        /// Pixel offsets and lenslet pitch used by FindAOIxy to turn a pixel position into lenslet
        /// column and row; a pitch of zero or less skips that axis.
        /// </summary>
        private uint XrefOff;
        private uint YrefOff;
        private int _PixelsPerLensletX;
        private int _PixelsPerLensletY;
        /// <summary>
        /// Beam center display position set in UpdateBeamDisplay from the beam center AOI plus minx
        /// and miny; the first ellipse loop there reads the values stored by the previous call.
        /// </summary>
        private double X_center;
        private double Y_center;
        /// <summary>
        /// Symmetric window bounds written by SetRange in the same scaled units as AliMo.RangeXMin
        /// and its siblings; minx and miny also offset the beam center in UpdateBeamDisplay.
        /// </summary>
        private double minx;
        private double maxx;
        private double miny;
        private double maxy;
        /// <summary>
        /// Handshake between the worker thread polling in WaitForOperationComplete and the API
        /// event handlers: it is set true before an operation starts and any handler that ends the
        /// chain, by success or failure, sets it false.
        /// </summary>
        private bool _Waiting;
        /// <summary>
        /// Set only by the wavefront-finished handler on success; AcquireMeasurement clears it
        /// before each acquire and reads it after the wait to decide whether to pull results.
        /// </summary>
        private bool _MeasurementComplete;
        /// <summary>
        /// Set when the deviation-angle stage fails and cleared when centroids succeed or in
        /// AcquireMeasurement.
        /// </summary>
        private bool _dvaFailed;
        /// <summary>
        /// True while MeasureAsync awaits the worker task, so timer ticks that arrive meanwhile are
        /// skipped instead of starting a second overlapping acquisition.
        /// </summary>
        private bool _Measuring;
        /// <summary>
        /// Read once at construction; the noise threshold is cast to uint when passed to
        /// FilterNoise, so a fraction is dropped, for example 12.7 becomes 12.
        /// </summary>
        private double _LastCentroidThreshold;
        private double _LastNoiseThreshold;
        private int _Steps;
        private ICommand _WizardNext;
        private ICommand _WizardBack;
        private ICommand _measureCommand;
        private int ticks;
        private DispatcherTimer dispatcherTimer;
        private int[][] XYRefMap;


        //------- UI Bound Variables -------
        public Velvilia.AlignmentWizard.Models.WizardModel WizMo
        {
            get { return _WizMo; }
            set { NotifyIfModified(ref _WizMo, value); }
        }
        
        /// <summary>
        /// Fine alignment values bound one by one in BindFineAlign and written by the Calculate
        /// methods, UpdateBeamDisplay and the peak-to-valley handler.
        /// </summary>
        public Velvilia.AlignmentWizard.Models.FineAlignModel AliMo
        {
            get { return _AliMo; }
            set { NotifyIfModified(ref _AliMo, value); }
        }
        
        /// <summary>
        /// Light level values; the constructor hands it the API, and UpdateLightLevels and the
        /// levels-form handler write minimum, maximum and average intensity.
        /// </summary>
        public Velvilia.AlignmentWizard.Models.LightLevelModel ElMo
        {
            get { return _ElMo; }
            set { NotifyIfModified(ref _ElMo, value); }
        }

        /// <summary>
        /// Holds RenderedControl, which InitUI sets to the first step and binds to the panel's step
        /// content.
        /// </summary>
        public Velvilia.AlignmentWizard.Models.AlignmentActionModel ActMo
        {
            get { return _ActMo; }
            set { NotifyIfModified(ref _ActMo, value); }
        }
        
        /// <summary>
        /// Five AOIs chosen by UpdateFiveCents together with the frame they are drawn over and the
        /// latest peak-to-valley value.
        /// </summary>
        public Velvilia.AlignmentWizard.Models.FiveCentModel FinMo
        {
            get { return _FinMo; }
            set { NotifyIfModified(ref _FinMo, value); }
        }

        /// <summary>
        /// Raw frame and cursor position and color written by UpdateAptCents and FindCentroid;
        /// CursorX and CursorY are also read by CalculateBeamCenter to place the beam center.
        /// </summary>
        public Velvilia.AlignmentWizard.Models.ApertureCenteringModel AptMo
        {
            get { return _AptMo; }
            set { NotifyIfModified(ref _AptMo, value); }
        }
        
        /// <summary>
        /// InitUI assigns the backing field directly, so setting the count there raises no change
        /// notification.
        /// </summary>
        public int Steps
        {
            get { return _Steps; }
            set { NotifyIfModified(ref _Steps, value); }
        }

        private int _CounterReset = 100;
        private bool _Running = true; //flag for toggling auto-measurement on and off
        /// <summary>
        /// Backing models are created inline so they already exist when the constructor body hands
        /// the API to _ElMo and assigns WizMo.ActPanel.
        /// </summary>
        private WizardModel _WizMo = new WizardModel();
        private FineAlignModel _AliMo = new FineAlignModel();
        private LightLevelModel _ElMo = new LightLevelModel();
        private AlignmentActionModel _ActMo = new AlignmentActionModel();
        private FiveCentModel _FinMo = new FiveCentModel();
        private ApertureCenteringModel _AptMo = new ApertureCenteringModel();
        private CancellationTokenSource _measureTokenSource = new CancellationTokenSource();
        
        /// <summary>
        /// constructor for AlignmentViewModel
        /// </summary>
        /// <param name="wfAPI"></param>
        public AlignmentViewModel(WaveFrontAPI.WaveFrontAPI wfAPI) 
        {
            //recieving api instance from View.
            _WFAPI = wfAPI;
            // Gives the light level model its own reference to the same API instance.
            _ElMo.API = wfAPI;

            //getting the last centroid and noise thresholds.
            _LastCentroidThreshold = _WFAPI.GetLastCentroidThreshold().Item2;
            _LastNoiseThreshold = _WFAPI.GetLastNoiseThreshold().Item2;

            //subscribing to wfAPI measurement end(s).
            SubscribeWFEvents();

            //setting the initial setting of WFAPI for this camera alignment wizard.
            _WFAPI.DisableFrameAveraging();
            //setting the modal wavefront plugin to Zernike.
            _WFAPI.SetModalWavefrontPlugin("Zernike");
            //setting modal circlee on Zernike analysis; auto-centeringand auto-radiusing
            ModalCircle circle = new ModalCircle();
            circle.AutoCenter = true;
            circle.AutoRadius = true;
            _WFAPI.SetModalCircle(circle);
            // set the zernike order for centering to fourth order.
            _WFAPI.SetCoefficientOrder(4);

            //loading calibration files.
            LoadRef();
            LoadIMG();
            _Reference = _WFAPI.GetReference().Item2;

            //initializing the stepper widget on left side of the wizard UI
            WizMo.ActPanel = new ActionPanel();

            //initialization of plugins for measurements
            InitPlugins();

            //UI Initiation
            InitUI();
            StartStopMeasurementTimer();
        }
        
        /// <summary>
        /// Initiates the active plugins
        /// </summary>
        private void InitPlugins()
        {
            // A missing camera plugin only shows a message; construction continues and later
            // acquires report their failure through the event status.
            if (_WFAPI.GetActiveCameraPlugin().Item1.Status != StatusCode.Success)
            {
                MessageBox.Show("No Active camera plugin detected.  Select appropriate camera", "No Camera selected");
            }
            
            //Check if wfAPI has active plugins.
            if (_WFAPI.GetActiveCentroidPlugin().Item1.Status != StatusCode.Success)
            {
                _WFAPI.SetCentroidPlugin("Percent Threshold");
            }
            if (_WFAPI.GetActiveNoiseFilterPlugin().Item1.Status != StatusCode.Success)
            {
                _WFAPI.SetNoiseFilterPlugin("Absolute");
            }
            if (_WFAPI.GetActiveDeviationAnglePlugin().Item1.Status != StatusCode.Success)
            {
                _WFAPI.SetDeviationAnglePlugin("Standard");
            }
        }

        /// <summary>
        /// should be called when the alignment wizard is unloaded to ensure the stopping of the measurement timer and 
        /// to unsubscribe from WFAPI events.
        /// </summary>
        public void Shutdown()
        {
            // StartStopMeasurementTimer toggles, so calling it only while a timer exists
            // guarantees it stops rather than starts a new one.
            if (dispatcherTimer != null)
            {
                StartStopMeasurementTimer();
            }
            // Detaches every handler attached in SubscribeWFEvents so the API no longer calls into
            // this instance; a worker already waiting in WaitForOperationComplete is not
            // interrupted by this.
            UnSubscribeWFEvents();
        }

        /// <summary>
        /// initializes and binds UI
        /// </summary>
        private void InitUI()
        {
            //load the step controls.
            InitializeSteps();
            // With the current list this count is five, which also becomes WizMo.IconCount.
            _Steps = _AlignmentControls.Count;
            //force UI to give focus on VIewModel(this class) for binding.
            WizMo.ActPanel.DataContext = this;
            // DoNextClick compares ActiveStep with IconCount minus one to detect the last step, so
            // this count must match the number of controls.
            WizMo.IconCount = _AlignmentControls.Count;
            ActMo.RenderedControl = _AlignmentControls[0];

            //bind UI to underlying UserControls.
            WizMo.ActPanel.SetBinding(ActionPanel.WizardNextProperty, new System.Windows.Data.Binding("WizardNext"));
            WizMo.ActPanel.SetBinding(ActionPanel.StepContentProperty, new System.Windows.Data.Binding("ActMo.RenderedControl"));
            WizMo.ActPanel.SetBinding(ActionPanel.WizardBackProperty, new System.Windows.Data.Binding("WizardBack"));
            WizMo.ActPanel.SetBinding(ActionPanel.NextTextProperty, new System.Windows.Data.Binding("WizMo.NextText"));
            WizMo.ActPanel.SetBinding(ActionPanel.BackTextProperty, new System.Windows.Data.Binding("WizMo.BackText"));
            WizMo.ActPanel.SetBinding(ActionPanel.NextEnabledProperty, new System.Windows.Data.Binding("WizMo.NextEnabled"));
            WizMo.ActPanel.SetBinding(ActionPanel.BackEnabledProperty, new System.Windows.Data.Binding("WizMo.BackEnabled"));
        }

        /// <summary>
        /// initialize controls and windows to be shown as steps on the aligment wizard.
        /// </summary>
        private void InitializeSteps()
        {
            //adding specific step over here
            var lightControl = new LightLevelsScreen();
            var aperture = new ApertureCentering();
            var fiveView = new FiveCentroidStep();
            var fine = new FineAlignment();

            //Binding these control to viewModel.
            BindLightLevel(lightControl);
            BindApertureCentering(aperture);
            BindFiveCentroid(fiveView);
            BindFineAlign(fine);

            //insert an initial UserControll for attaching lightlevel control
            _AlignmentControls = new List<UserControl>();
            _AlignmentControls.Add(new InitialCheckStep());
            _AlignmentControls.Add(lightControl);
            _AlignmentControls.Add(aperture);
            _AlignmentControls.Add(fiveView);
            _AlignmentControls.Add(fine);

            // The panel keeps this array, and DoStepSwitch indexes it by ActiveStep, so any change
            // to the step list has to happen before this line.
            WizMo.ActPanel.Controls = _AlignmentControls.ToArray();

            //attaching dataContextto each UserControl.
            foreach (UserControl ctrl in _AlignmentControls)
            {
                // Bindings made in the Bind methods before this line start resolving once the
                // DataContext is assigned, since WPF re-evaluates binding paths when the
                // DataContext changes.
                ctrl.DataContext = this;
            }
        }

        //These functions bind the step controls to the alignment model.
        private void BindLightLevel(LightLevelsScreen level)
        {
        }
        /// <summary>
        /// Connects the aperture view to the frame and the cursor position and color that
        /// FindCentroid computes.
        /// </summary>
        private void BindApertureCentering(ApertureCentering aperture)
        {
            aperture.SetBinding(ApertureCentering.RawFrameProperty, new System.Windows.Data.Binding("AptMo.RawFrame"));
            aperture.SetBinding(ApertureCentering.CursorXProperty, new System.Windows.Data.Binding("AptMo.CursorX"));
            aperture.SetBinding(ApertureCentering.CursorYProperty, new System.Windows.Data.Binding("AptMo.CursorY"));
            aperture.SetBinding(ApertureCentering.CursorColorProperty, new System.Windows.Data.Binding("AptMo.CursorColor"));
        }
        /// <summary>
        /// Connects the five-centroid view to the frame and the five AOIs picked by
        /// UpdateFiveCents.
        /// </summary>
        private void BindFiveCentroid(FiveCentroidStep centroid)
        {
            centroid.SetBinding(FiveCentroidStep.RawFrameProperty, new System.Windows.Data.Binding("FinMo.RawFrame"));
            centroid.SetBinding(FiveCentroidStep.UpperLeftProperty, new System.Windows.Data.Binding("FinMo.UpperLeft"));
            centroid.SetBinding(FiveCentroidStep.UpperRightProperty, new System.Windows.Data.Binding("FinMo.UpperRight"));
            centroid.SetBinding(FiveCentroidStep.LowerLeftProperty, new System.Windows.Data.Binding("FinMo.LowerLeft"));
            centroid.SetBinding(FiveCentroidStep.LowerRightProperty, new System.Windows.Data.Binding("FinMo.LowerRight"));
            centroid.SetBinding(FiveCentroidStep.CenterProperty, new System.Windows.Data.Binding("FinMo.Center"));
        }
        /// <summary>
        /// Connects every fine alignment display value and the MeasureCommand, through which this
        /// step can start or stop continuous measurement.
        /// </summary>
        private void BindFineAlign(FineAlignment align)
        {
            align.SetBinding(FineAlignment.InThresholdProperty, new System.Windows.Data.Binding("AliMo.InThreshold"));
            align.SetBinding(FineAlignment.XOriginProperty, new System.Windows.Data.Binding("AliMo.XOrigin"));
            align.SetBinding(FineAlignment.YOriginProperty, new System.Windows.Data.Binding("AliMo.YOrigin"));
            align.SetBinding(FineAlignment.XStretchProperty, new System.Windows.Data.Binding("AliMo.XStretch"));
            align.SetBinding(FineAlignment.YStretchProperty, new System.Windows.Data.Binding("AliMo.YStretch"));
            align.SetBinding(FineAlignment.BeamCenterXProperty, new System.Windows.Data.Binding("AliMo.BeamCenterX"));
            align.SetBinding(FineAlignment.BeamCenterYProperty, new System.Windows.Data.Binding("AliMo.BeamCenterY"));
            align.SetBinding(FineAlignment.PointingXProperty, new System.Windows.Data.Binding("AliMo.PointingX"));
            align.SetBinding(FineAlignment.PointingYProperty, new System.Windows.Data.Binding("AliMo.PointingY"));
            align.SetBinding(FineAlignment.SpotRadMaxProperty, new System.Windows.Data.Binding("AliMo.SpotRadMax"));
            align.SetBinding(FineAlignment.SpotRadMinProperty, new System.Windows.Data.Binding("AliMo.SpotRadMin"));
            align.SetBinding(FineAlignment.SpotRadAngProperty, new System.Windows.Data.Binding("AliMo.SpotRadAng"));
            align.SetBinding(FineAlignment.ScaleFactorProperty, new System.Windows.Data.Binding("AliMo.ScaleFactor"));
            align.SetBinding(FineAlignment.PeakValleyXProperty, new System.Windows.Data.Binding("AliMo.PeakValleyX"));
            align.SetBinding(FineAlignment.RangeXMaxProperty, new System.Windows.Data.Binding("AliMo.RangeXMax"));
            align.SetBinding(FineAlignment.RangeXMinProperty, new System.Windows.Data.Binding("AliMo.RangeXMin"));
            align.SetBinding(FineAlignment.RangeYMaxProperty, new System.Windows.Data.Binding("AliMo.RangeYMax"));
            align.SetBinding(FineAlignment.RangeYMinProperty, new System.Windows.Data.Binding("AliMo.RangeYMin"));
            align.SetBinding(FineAlignment.Powerx2Property, new System.Windows.Data.Binding("AliMo.Powerx2"));
            align.SetBinding(FineAlignment.PeakValleyXProperty, new System.Windows.Data.Binding("AliMo.PeakValleyX"));
            align.SetBinding(FineAlignment.MeasureCommandProperty, new System.Windows.Data.Binding("MeasureCommand"));
        }

        /// <summary>
        /// Takes the spread of the modal wavefront values and scales it by one million without
        /// rounding, for example a maximum of 2.5e-7 and a minimum of -1.5e-7 give 0.4; an empty
        /// wavefront leaves the previous value, and the wait is released either way.
        /// </summary>
        private void _WFAPI_Calculate_Peak_To_Valley_With_Result(object sender, MeasurementEventArgs e)
        {
            if (e.Result.ModalWavefront.Wavefront.Count > 0)
            {
                AliMo.PeakValleyX = (e.Result.ModalWavefront.Wavefront.Max() - e.Result.ModalWavefront.Wavefront.Min()) * 1000000;
            }
            _APIStatus = e.Status;
            _Waiting = false;
        }
        
        /// <summary>
        /// Command register to WizardNext button click event.
        /// </summary>
        public ICommand WizardNext
        {
            get
            {
                if (this._WizardNext == null)
                {
                    this._WizardNext = new DelegateCommand { CommandAction = x => DoNextClick() };
                }
                return this._WizardNext;
            }
        }

        /// <summary>
        /// Command register to WizardBack button click event.
        /// </summary>
        public ICommand WizardBack
        {
            get
            {
                if (this._WizardBack == null)
                {
                    this._WizardBack = new DelegateCommand { CommandAction = x => DoBackClick() };
                }
                return this._WizardBack;
            }
        }

        /// <summary>
        /// Delegate control event invocated when WizardBack button is clicked
        /// Return to the previous step if there is one.
        /// </summary>
        private void DoBackClick()
        {
            WizMo.ActiveStep -=1;
            // check to see if the "Next" button in the wizard is activated
            // turn on the next button if not in the fine alignment stage
            WizMo.NextEnabled = ((_WizMo.ActiveStep < 4) || (AliMo.InThreshold));
            WizMo.BackEnabled = !(WizMo.ActiveStep == 0);
            DoStepSwitch();
            // After a backward move the wizard is never on its last step, so the label always
            // returns to Next.
            WizMo.NextText = _NEXT;
        }

        /// <summary>
        /// Delegate control event invocated when WizardNext button is clicked
        /// Determine to change the ActiveStep value to "Finish" and exit the wizard
        /// or to go to the next step in the sequence
        /// </summary>
        private void DoNextClick()
        {
            if (WizMo.NextText == _FINISH)
            {
                // Walks five parents up from the panel, expecting ContentControl, Grid,
                // WizardControl, Grid and then the window; a change in that nesting makes one of
                // these casts throw InvalidCastException.
                MainWindow wizWindow = (MainWindow)((System.Windows.Controls.Grid)((WizardControl)((System.Windows.Controls.Grid)((System.Windows.Controls.ContentControl)WizMo.ActPanel.Parent).Parent).Parent).Parent).Parent;
                wizWindow.Close();
            }
            else
            {
                _WizMo.ActiveStep += 1;
                _WizMo.BackEnabled = true;
                // With five controls IconCount - 1 is 4, so arriving at fine alignment labels the
                // button Finish and the following click closes the window.
                if (_WizMo.ActiveStep == (_WizMo.IconCount - 1))
                {
                    _WizMo.NextText = _FINISH;
                }
                else
                {
                    _WizMo.NextText = _NEXT;
                }
                DoStepSwitch();
            }
        }

        /// <summary>
        /// Change the Step window to correspond to the ActiveStep value
        /// </summary>
        private void DoStepSwitch()
        {
            WizMo.ActPanel.StepContent = WizMo.ActPanel.Controls[WizMo.ActiveStep];
        }

        /// <summary>
        /// Bound in BindFineAlign; since the constructor already starts the timer, the first
        /// execution of this command stops measuring and the next one starts it again.
        /// </summary>
        public ICommand MeasureCommand
        {
            get
            {
                if(this._measureCommand == null)
                {
                    this._measureCommand = new DelegateCommand { CommandAction =x => StartStopMeasurementTimer()};
                }

                return this._measureCommand;
            }
        }


        /// <summary>
        /// starts or stops the continuous measurement timer.
        /// </summary>
        private void StartStopMeasurementTimer()
        {
            if (dispatcherTimer == null)
            {
                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += dispatcherTimer_Tick;
                dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                _Running = true;
                dispatcherTimer.Start();
            }
            else
            {
                _Running = false;
                dispatcherTimer.Stop();
                dispatcherTimer = null;
            }
        }

        /// <summary>
        /// starting the measurement of aperture if possible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (_Running && !_Measuring)
            {
                MeasureAsync();
            }
        }


        /// <summary>
        /// _Measuring is set before the await and cleared after the worker task completes, so the
        /// flag covers the whole time AcquireMeasurement spends waiting.
        /// </summary>
        private async void MeasureAsync()
        {
            _Measuring = true;
            // Runs the blocking acquire-and-wait on a thread-pool thread so the UI thread is not
            // held while WaitForOperationComplete polls.
            await Task.Run(() => AcquireMeasurement());
            _Measuring = false;
        }
        

        /// <summary>
        /// Subscribes to WFAPI Plugin events.
        /// </summary>
        private void SubscribeWFEvents()
        {
            _WFAPI.GetMeasurementFinished += _WFAPI_Calculate_Peak_To_Valley_With_Result;
            _WFAPI.GetMeasurementFinished += _WFAPI_Get_Current_Measurement_For_Levels_Form;
            _WFAPI.FilterNoiseFinished += _WFAPI_FilterNoiseFinished;
            _WFAPI.ComputeSecondMomentsFinished += _WFAPI_ComputeSecondMomentsFinished;
            _WFAPI.ComputeCentroidsFinished += _WFAPI_ComputeCentroidsFinished;
            _WFAPI.ComputeWavefrontFinished += _WFAPI_ComputeWavefrontFinished;
            _WFAPI.ComputeDeviationAnglesFinished += _WFAPI_ComputeDeviationAnglesFinished;
            _WFAPI.AcquireFinished += _WFAPI_AcquireFinished;
            _WFAPI.PluginOperationFinished += _WFAPI_PluginOperationFinished;
        }

        /// <summary>
        /// Removes Subscription to WFAPI Plugin events.
        /// </summary>
        private void UnSubscribeWFEvents()
        {
            _WFAPI.GetMeasurementFinished -= _WFAPI_Calculate_Peak_To_Valley_With_Result;
            _WFAPI.GetMeasurementFinished -= _WFAPI_Get_Current_Measurement_For_Levels_Form;
            _WFAPI.FilterNoiseFinished -= _WFAPI_FilterNoiseFinished;
            _WFAPI.ComputeSecondMomentsFinished -= _WFAPI_ComputeSecondMomentsFinished;
            _WFAPI.ComputeCentroidsFinished -= _WFAPI_ComputeCentroidsFinished;
            _WFAPI.ComputeWavefrontFinished -= _WFAPI_ComputeWavefrontFinished;
            _WFAPI.ComputeDeviationAnglesFinished -= _WFAPI_ComputeDeviationAnglesFinished;
            _WFAPI.AcquireFinished -= _WFAPI_AcquireFinished;
            _WFAPI.PluginOperationFinished -= _WFAPI_PluginOperationFinished;
        }

        /// <summary>
        /// Toggles _Waiting when PluginOperationFinish event is raised.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_PluginOperationFinished(object sender, APIStatusEventArgs e)
        {
            _Waiting = false;
        }

        /// <summary>
        /// when Acquire call is completed, update underlying variable to last event status, 
        /// updates the light levels and frame displays and filters noise on success,
        /// toggles _Waiting on failure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_AcquireFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;

            if(WFEventWasSuccessful(e.Status.Status))
            {
                // The frame is read with PeekNextFrame before UseNextFrame and FilterNoise run;
                // the displays are updated only when that read succeeds.
                var result = _WFAPI.PeekNextFrame();
                if (WFEventWasSuccessful(result.Item1.Status))
                {
                    UpdateLightLevels(result.Item2);
                    UpdateAptCents(result.Item2);
                    // UpdateFiveCents indexes the AOI list directly, so a missing or empty
                    // reference skips it.
                    if (_Reference != null && _Reference.AOICollection.Count > 0)
                        UpdateFiveCents(_Reference.AOICollection, result.Item2);
                }
                // UseNextFrame and FilterNoise run even when the peek failed; FilterNoise's
                // completion continues the chain in the noise-filter handler.
                _WFAPI.UseNextFrame();
                _WFAPI.FilterNoise((uint)_LastNoiseThreshold);
            }
            else
            {
                _Waiting = false;
            }
        }

        /// <summary>
        /// when DVA call is completed, update underlying variable on last event status,
        /// computes the modal wavefront on success, marks the DVA as failed and toggles _Waiting on failure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_ComputeDeviationAnglesFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;
            if (WFEventWasSuccessful(e.Status.Status))
            {
                _WFAPI.ComputeModalWavefront();
            }
            else
            {
                _dvaFailed = true;
                _Waiting = false;
            }
        }

        /// <summary>
        /// when noise filtering is completed, update the variable on last event status,
        /// computes the centroids on success, toggles _Waiting on failure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_FilterNoiseFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;

            if (WFEventWasSuccessful(e.Status.Status))
            {
                _WFAPI.ComputeCentroids(_LastCentroidThreshold);
            }
            else
            {
                _Waiting = false;
            }
        }

        /// <summary>
        /// when ComputeModalWafefront is done, update the variable on last event status,
        /// marks the measurement complete on success and toggles _Waiting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_ComputeWavefrontFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;

            if (WFEventWasSuccessful(e.Status.Status))
            {
                _MeasurementComplete = true;
                _Waiting = false;
            }
            else
            {
                _Waiting = false;
            }
        }

        /// <summary>
        /// when centroid computation is complete, update the variable on last event status,
        /// computes the deviation angles on success, toggles _Waiting on failure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_ComputeCentroidsFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;

            if (WFEventWasSuccessful(e.Status.Status))
            {
                _dvaFailed = false;
                _WFAPI.ComputeDeviationAngles();
            }
            else
            {
                _Waiting = false;
            }
        }

        /// <summary>
        /// when ComputeSecondMoment finishes, update the variable on last status event,
        /// computes the deviation angles on success, toggles _Waiting on failure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WFAPI_ComputeSecondMomentsFinished(object sender, APIStatusEventArgs e)
        {
            _APIStatus = e.Status;
            if(WFEventWasSuccessful(e.Status.Status))
            {
                _WFAPI.ComputeDeviationAngles();
            }
            else
            {
                _Waiting = false;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Computations done on every new data passed to the UI is passed to UI.
        /// </summary>
        /// <param name="data"></param>
        private void WFAPI_GetMeasurementFinished(WavefrontData data)
        {
            //store the new data point
            PullNewDataPoint(data);

            //update new calculation based on new data.
            SetRange(_WData.CamConfig);
            CalculateBeamCenter(_WData.AOICollection);
            CalculatePointing(_WData.AOICollection);
            CalculateSpotRadius(_WData);

            CalculateSwirl(_WData);
            CalculatePVOPD(_WData);

            // hack to visualize the 5 center spots, 
            if (_WData.AOICollection.Count > 0)
            {
                // The first AOI is passed as the beam center, together with fixed averages and
                // index.
                UpdateBeamDisplay(_WData.AOICollection[0], 1.0, 1.0, 1);
            }
            // Both displays need a raw frame, so they are skipped when the result carries none.
            if (_WData.RawFrames.Count > 0)
            {
                UpdateFiveCents(_WData.AOICollection, _WData.RawFrames[0]);
                UpdateAptCents(_WData.RawFrames[0]);
            }

        }

        /// <summary>
        /// <para>Selects the lenlets for displaying the five centroid.</para>
        /// <para>Upper left top/left, lower right  bottom/right, center</para>
        /// </summary>
        /// <param name="aois"></param>
        private void UpdateFiveCents(List<AOI> aois, Frame frame)
        {                    
            // the grid is the sensor's lenslet grid, which need not be square
            WavefrontSensor sensor = _WFAPI.GetWavefrontSensor().Item2;
            int xind = (int)sensor.NumLensletsX;
            int yind = (int)sensor.NumLensletsY;
            // Integer division throughout; for example with 10 by 8 lenslets and 80 AOIs: uLeft =
            // 80 / 8 * 2 + 3 = 23, lRight = 80 - 1 - 23 = 56, center = 8 / 2 * 10 + 10 / 2 = 45,
            // uRight = 23 + 10 - 6 = 27, lLeft = 56 - 10 + 6 = 52.
            int uLeft = aois.Count / yind * 2 + 3;
            int lRight = aois.Count - 1 - uLeft;
            int center = yind / 2 * xind + xind / 2;
            int uRight = uLeft + xind - 6;
            int lLeft = lRight - xind + 6;
            FinMo.LowerLeft = aois[lLeft];
            FinMo.UpperLeft = aois[uLeft];
            FinMo.Center = aois[center];
            FinMo.LowerRight = aois[lRight];
            FinMo.UpperRight = aois[uRight];
            // Copies the latest peak-to-valley so the five-centroid step shows the same value as
            // fine alignment.
            FinMo.PVOPD = AliMo.PeakValleyX;
            FinMo.RawFrame = frame;
        }
        /// <summary>
        /// Shows the frame and recomputes the intensity centroid cursor from it.
        /// </summary>
        private void UpdateAptCents(Frame frame)
        {
            AptMo.RawFrame = frame;

            FindCentroid(frame);
        }
        
        /// <summary>
        /// use this to compare the APIStatus duing event handler runtime
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool WFEventWasSuccessful(StatusCode status)
        {
            return (status == StatusCode.Success);
        }

        /// <summary>
        /// Load alignment image file
        /// </summary>
        private void LoadIMG()
        {
            //load image file, noise filter and calculation, based on big demo.
            CommandStatus imgStat = _WFAPI.FileLoad(LoadOperation.ImageFile, "C:\\wfsi\\data_dir\\zonal_cohu\\WoffLittleD.BSF");

            if(imgStat.Status == StatusCode.Success)
            {
                CommandStatus rawFrameStat = _WFAPI.FileApply(ApplyOperation.RawFrame);
                CommandStatus calStat = _WFAPI.FileApply(ApplyOperation.Calibration);

                if (rawFrameStat.Status == StatusCode.Success && calStat.Status == StatusCode.Success)
                {
                    //use next frame to grab file and process 
                    _WFAPI.UseNextFrame();

                    _WFAPI.GetCamProperties();
                }
            }
        }

        /// <summary>
        /// load reference file
        /// </summary>
        private void LoadRef()
        {
            string filename = "C:\\wfsi\\ref_files\\wfs0012 ref files\\pw_refavgpt demo.AOI";

            CommandStatus refStat = _WFAPI.FileLoad(LoadOperation.ReferenceFile, filename);
            if(refStat.Status == StatusCode.Success)
            {
                CommandStatus apply = _WFAPI.FileApply(ApplyOperation.ReferenceFile);
                if(apply.Status == StatusCode.Success)
                {
                    CommandStatus loadImage =  _WFAPI.FileApply(ApplyOperation.ImageSpace);
                    if (loadImage.Status == StatusCode.Success)
                    {
                        _WFAPI.GetWavefrontSensor();
                    }
                }
            }
        }

        /// <summary>
        /// update the data input into UI
        /// </summary>
        /// <param name="wfData"></param>
        public void PullNewDataPoint(WavefrontData wfData)
        {
            var props = _WFAPI.GetCamProperties();
            _WData = wfData;
            _Props = props.Item2;
            _AOIs = _WData.AOICollection;
        }

        /// <summary>
        /// Update the beam center in phyisical units based on the cursor position in the 
        /// aperture view panel box
        /// </summary>
        /// <param name="aois"></param>
        private void CalculateBeamCenter(List<AOI> aois)
        {
            AliMo.BeamCenterX = Math.Round((AptMo.CursorX * _Props.PixelSizeX * 1000.0 - (AliMo.RangeXMax - AliMo.RangeXMin) / 2.0), DECIMAL_PLACES);
            AliMo.BeamCenterY = Math.Round((AptMo.CursorY * _Props.PixelSizeY * 1000.0 - (AliMo.RangeYMax - AliMo.RangeYMin) / 2.0), DECIMAL_PLACES);
        }

        /// <summary>
        /// Update the position of the beam center in physical units based on the average deviation 
        /// angle weighted by intensity
        /// </summary>
        /// <param name="aois"></param>
        private void CalculatePointing(List<AOI> aois)
        {
            if (aois.Count == 0)
            {
                return;
            }
            double pointx = 0;
            double pointy = 0;
            int i = aois.Count;
            int j = 0;
            for (j = 0; j < i; j++)
            {
                pointx += aois[j].DevAngle.AngleX;
                pointy += aois[j].DevAngle.AngleY;
            }

            AliMo.PointingX = Math.Round(pointx / i * 1000, DECIMAL_PLACES);
            AliMo.PointingY = Math.Round(pointy / i * 1000, DECIMAL_PLACES);

            // HACK to make the beam display work
            if (AliMo.PointingX == 0)
            {
                AliMo.PointingX = -1;
            }

            double rangeX = AliMo.RangeXMax - AliMo.RangeXMin;
            double rangeY = AliMo.RangeYMax - AliMo.RangeYMin;

            // Origins are beam center over range width and stretches are pointing over
            // ScaleFactor; a zero range or ScaleFactor yields infinity or NaN, since double
            // division does not throw.
            AliMo.XOrigin = AliMo.BeamCenterX / rangeX;
            AliMo.YOrigin = AliMo.BeamCenterY / rangeY;
            AliMo.XStretch = AliMo.PointingX / AliMo.ScaleFactor;
            AliMo.YStretch = AliMo.PointingY / AliMo.ScaleFactor;
        }

        /// <summary>
        /// Same spread as the peak-to-valley event handler but rounded; an empty wavefront leaves
        /// the previous value.
        /// </summary>
        private void CalculatePVOPD(WavefrontData wData)
        {
            if (wData.ModalWavefront.Wavefront.Count > 0)
            {
                AliMo.PeakValleyX = Math.Round((wData.ModalWavefront.Wavefront.Max() - wData.ModalWavefront.Wavefront.Min()) * 1000000.0, DECIMAL_PLACES);
            }
        }

        /// <summary>
        /// Computes intensity-weighted second moments of the reference lenslet positions about the
        /// analysis circle center, then rotates to the principal axes to get the spread along the
        /// long and short axis and the tilt angle; nothing is updated when the total intensity is
        /// zero.
        /// </summary>
        private void CalculateSpotRadius(WavefrontData wData)
        {
            double secondMoment_x = 0;
            double secondMoment_y = 0;
            double secondMoment_xy = 0;
            double diffX, diffY;
            // The divisor counts every active AOI with positive intensity, while the sums below
            // include only AOIs that also pass the threshold from ComputeBooleanWeighting.
            double totalIntensity= SumIntensities();

            ModalCircle CurrAnalysisCircle = wData.ModalWavefront.AnalysisCircle;

            List<bool> weighting = ComputeBooleanWeighting(wData, _Reference);
              
            if (totalIntensity > 0)
            { 
                // _Reference.ImageSpace and the weighting list must have at least as many entries
                // as _AOIs, since all three share the index i.
                for (int i= 0; i < _AOIs.Count; i++) 
                {
                    if (_AOIs[i].Active && weighting[i]) 
                    {
                        diffX = _Reference.ImageSpace[i].CenterX - CurrAnalysisCircle.CenterX;
                        diffY = _Reference.ImageSpace[i].CenterY - CurrAnalysisCircle.CenterY;
                        secondMoment_x += _AOIs[i].Intensity * diffX * diffX;
                        secondMoment_y += _AOIs[i].Intensity * diffY * diffY;
                        secondMoment_xy += _AOIs[i].Intensity * diffX * diffY;
                    }
                } 
                double d1 = secondMoment_x / totalIntensity;
                secondMoment_x = Math.Sqrt(d1);
                double d2 = secondMoment_y / totalIntensity;
                secondMoment_y = Math.Sqrt(d2);
                double d3 = secondMoment_xy / totalIntensity;
                secondMoment_xy = Sign(d3) * Math.Sqrt(Math.Abs(d3));


                // Angle of the principal axis of the moment matrix; d4 and d5 are the moments
                // along that axis and the perpendicular one, for example d1 = 4, d2 = 1, d3 = 0
                // give alpha = 0, d4 = 4 and d5 = 1, hence SpotRadMax 2000, SpotRadMin 1000 and
                // angle 0.
                double alpha = 0.5 * Math.Atan2((2.0 * d3), (d1-d2));
                double u = Math.Cos(alpha) * Math.Cos(alpha);     // cos^2(alpha)
                double v = Math.Sin(alpha) * Math.Sin(alpha);     // sin^2(alpha)
                double w = 2.0 * Math.Cos(alpha) * Math.Sin(alpha);    // 2 cos(alpha) sin(alpha) = sin(2*alpha)
                double d4 = d1 * u + w * d3 + d2 * v;
                double MaxDiameter;
                // Rounding can make a moment slightly negative, so non-positive values become a
                // zero diameter instead of NaN from Math.Sqrt.
                if (d4 > 0)
                {
                    MaxDiameter = Math.Sqrt(d4);
                }
                else
                {
                    MaxDiameter = 0;
                }
                double d5 = d1 * v - w * d3 + d2 * u;
                double MinDiameter;
                if (d5 > 0)
                {
                   MinDiameter = Math.Sqrt(d5);
                }
                else
                {
                   MinDiameter = 0;
                }
                AliMo.SpotRadMax = Math.Round( MaxDiameter*1000, DECIMAL_PLACES);
                AliMo.SpotRadMin = Math.Round( MinDiameter*1000, DECIMAL_PLACES);
                AliMo.SpotRadAng = Math.Round(alpha, DECIMAL_PLACES); 
            }
        }

        private void CalculateSwirl(WavefrontData wData)
            {

            }

        /// <summary>
        /// Starts the chain at noise filtering with a fixed threshold instead of acquiring, then
        /// blocks the calling thread until a handler clears _Waiting, so calling it on the UI
        /// thread holds that thread for the whole chain.
        /// </summary>
        public void UpdateNewDataPoint()
        {
            _Waiting = true;
            _WFAPI.FilterNoise(50);
            WaitForOperationComplete();
        }



        /// <summary>
        /// Polls every 10 ms with no timeout; it returns only once some event handler sets _Waiting
        /// to false.
        /// </summary>
        private void WaitForOperationComplete()
        {
            while (_Waiting)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Zero maps to 1, unlike Math.Sign, which returns 0; in CalculateSpotRadius a zero d3
        /// still yields 0 because it is multiplied by the square root of zero.
        /// </summary>
        private int Sign(double num)
        {
            if (num < 0) {return -1;}
            else {return 1;}
        }

        /// <summary>
        /// Adds only active AOIs with positive intensity, for example active 5 and -2 and inactive
        /// 3 sum to 5.
        /// </summary>
        public double SumIntensities()
        {
            double result=0;
            for(int i =0; i < _AOIs.Count; i++)
            {
                if ((_AOIs[i].Intensity > 0.0) && (_AOIs[i].Active == true))
                {
                    result += _AOIs[i].Intensity;
                }
            }
            return (result);

        }


        /// <summary>
        /// Clamps the requested radius to half the larger sensor side and to the distances from the
        /// converted circle center to the nearest edges, optionally to the analysis circle radius
        /// too, then writes the result back into the caller's circle; for example a 10 by 8 sensor,
        /// center (6, 3) and request 4.5 give min(4.5, 5, 4, 3) = 3.
        /// </summary>
        private double SelectRadius(CameraProperties properties, WavefrontData data, ModalCircle modalCircle)
        {
            double pixelSizeInMM_X = properties.PixelSizeX / data.WFS.PhysMag;
            double pixelSizeInMM_Y = properties.PixelSizeY / data.WFS.PhysMag;

            double width = properties.MaxHorPixels * pixelSizeInMM_X;
            double height = properties.MaxScanLines * pixelSizeInMM_Y;
            double halfWidth = width * 0.5;
            double halfHeight = height * 0.5;
            ModalCircle circle = ConvertModalCircleFromCoordinates(data.WFS.PhysMag, properties, data.ModalWavefront.AnalysisCircle);

            double boundBySensor = Max((Math.Abs(halfWidth)), (Math.Abs(halfHeight)));
            double boundByWidth = Min((Math.Abs(circle.CenterX)), (Math.Abs(width - circle.CenterX)));
            double boundByHeight = Min((Math.Abs(circle.CenterY)), (Math.Abs(height - circle.CenterY)));


            double radius = Min((Math.Abs(modalCircle.Radius)), boundBySensor);
            radius = Min(radius, boundByWidth);
            radius = Min(radius, boundByHeight);

            if (modalCircle.SelectMinimumRadius)  
            { 
                radius = Min((Math.Abs(data.ModalWavefront.AnalysisCircle.Radius)), Math.Abs(radius));
            }

            modalCircle.Radius = radius;
            return modalCircle.Radius;
        }

        /// <summary>
        /// Moves the circle center from a middle-origin system to one with its origin at a corner,
        /// with Y flipped, for example half sizes 5 and 4 and center (1, 1) give (6, 3); all other
        /// circle settings are copied across unchanged.
        /// </summary>
        private ModalCircle ConvertModalCircleFromCoordinates(double magnification, CameraProperties properties, ModalCircle modalCircle)
        {
            ModalCircle newModalCircle = new ModalCircle();

            double pixelSizeInMM_X = properties.PixelSizeX / magnification;
            double pixelSizeInMM_Y = properties.PixelSizeY / magnification;

            double halfWidth = (properties.MaxHorPixels * pixelSizeInMM_X) / 2.0;
            double halfHeight = (properties.MaxScanLines * pixelSizeInMM_Y) / 2.0;

            newModalCircle.CenterX = halfWidth + modalCircle.CenterX;
            newModalCircle.CenterY = halfHeight - modalCircle.CenterY;
            newModalCircle.Radius = modalCircle.Radius;

            newModalCircle.AutoCenter = modalCircle.AutoCenter;
            newModalCircle.AutoRadius = modalCircle.AutoRadius;
            newModalCircle.SelectMinimumRadius = modalCircle.SelectMinimumRadius;
            newModalCircle.Threshold = modalCircle.Threshold;

            return newModalCircle;
        }

        /// <summary>
        /// Marks each AOI whose intensity is strictly above a threshold that is either the stored
        /// threshold times the largest intensity in percent mode or the stored threshold itself;
        /// for example maximum 200 and threshold 0.1 give 20, so 25 is marked true and 20 false.
        /// </summary>
        private List<bool> ComputeBooleanWeighting(WavefrontData dataPacket, Reference reference)
        {
            List<bool> list = new List<bool>(0);
            double Threshold;
            if (dataPacket.ModalWavefront.AnalysisCircle.IsPercentThreshold)
            {
                // Starting at int.MinValue lets any intensity, even a negative one, replace the
                // initial maximum.
                double maxIntensity = int.MinValue;
                for (int i = 0; i < _AOIs.Count; i++)
                {
                    if (maxIntensity < _AOIs[i].Intensity)
                    {
                        maxIntensity = _AOIs[i].Intensity;
                    }
                }

                Threshold = maxIntensity * dataPacket.ModalWavefront.AnalysisCircle.Threshold;
            }
            else
            {
                Threshold = dataPacket.ModalWavefront.AnalysisCircle.Threshold;
            }

            for (int j = 0; j < _AOIs.Count; j++)
            {
                if (_AOIs[j].Intensity > Threshold)
                {
                    list.Add(true);
                }
                else
                {
                    list.Add(false);
                }
            }

            return list;
        }

        /// <summary>
        /// When either argument is NaN the comparison is false and the second argument is returned,
        /// so Min(NaN, 3) gives 3 while Min(3, NaN) gives NaN, unlike Math.Min; Max behaves the
        /// same way.
        /// </summary>
        private double Min(double first, double second)
        {
            return (first < second) ? first : second;
        }

        private double Max(double first, double second)
        {
            return (first > second) ? first : second;
        }

        /// <summary>
        /// Half the camera window in scaled units, symmetric about zero: pixel size times window
        /// size over twice the magnification, times 1000; for example PixelSizeX 0.0074,
        /// WindowWidth 640 and PhysMag 1 give -2368 to 2368.
        /// </summary>
        private void SetRange(CameraConfiguration config)
        {
            minx = -_Props.PixelSizeX * config.WindowWidth / (2.0 * _WData.WFS.PhysMag) * 1000;
            maxx = _Props.PixelSizeX * config.WindowWidth / (2.0 * _WData.WFS.PhysMag) * 1000;
            miny = (-_Props.PixelSizeY * config.WindowHeight / (2.0 * _WData.WFS.PhysMag) * 1000);
            maxy = _Props.PixelSizeY * config.WindowHeight / (2.0 * _WData.WFS.PhysMag) * 1000;

            AliMo.RangeXMax = maxx;
            AliMo.RangeXMin = minx;
            AliMo.RangeYMax = maxy;
            AliMo.RangeYMin = miny;
        }

        /// <summary>
        /// Estimates lenslet rotation from how centroids shift relative to calibration across the
        /// grid, taken about the lenslet that FindAOIxy returns for the sensor middle; rtype 0
        /// averages arctangent slopes, rtype 1 averages shift-distance products, and any other
        /// value leaves lRot unchanged.
        /// </summary>
        public void ComputeLensletRotation(int Nbox, AOI[] xy, Centroid[] pks, ref double lRot, int rtype)
        {
            int i;
            uint j;
            double X_sumxy = 0;
            double Y_sumxy = 0;
            double n_temp = 0;
            double r_ = 0;
            double numx = 0;
            double numy = 0;
            double r, deltax, deltay;
            double ytl = 0;
            double xtl = 0;

            j = FindAOIxy(_Props.MaxHorPixels / 2, _Props.MaxScanLines / 2, xy);
            // Subtracting the reference lenslet's own shift removes a common translation, so only
            // position-dependent shift remains to indicate rotation.
            deltax = pks[j].CenterX - Cal_data[j].CenterX;
            deltay = pks[j].CenterY - Cal_data[j].CenterY;
            // The loop starts at 1, so entry 0 is never included; xy, pks and Cal_data must each
            // hold at least Nbox entries.
            for (i = 1; i < (Nbox); i++)
            {

                if (xy[i].Intensity > 0)
                {

                    X_sumxy += (pks[i].CenterY - Cal_data[i].CenterY) * (xy[i].CenterX - xy[j].CenterX);
                    Y_sumxy += (pks[i].CenterX - Cal_data[i].CenterX) * (xy[i].CenterY - xy[j].CenterY);
                    n_temp += 1;
                    if (xy[i].CenterX - xy[j].CenterX != 0)
                    {
                        // Each slope is Y shift over X distance from the reference lenslet, for
                        // example a net Y shift of 1 at 100 units away gives atan(0.01), about
                        // 0.01 rad; the Y-direction term is negated so both estimates share one
                        // sign.
                        r = Math.Atan((pks[i].CenterY - Cal_data[i].CenterY - deltay) / (xy[i].CenterX - xy[j].CenterX));
                        xtl += r;
                        r_ += 1;
                    }
                    if (xy[i].CenterY - xy[j].CenterY != 0)
                    {
                        ytl -= Math.Atan((pks[i].CenterX - Cal_data[i].CenterX - deltax) / (xy[i].CenterY - xy[j].CenterY));
                        numx += 1;
                    }
                }
            }

            if (n_temp > 0)
            {
                X_sumxy = X_sumxy / n_temp;
                Y_sumxy = Y_sumxy / n_temp;
            }

            if (r_ > 0)
                xtl = xtl / r_;

            if (numx > 0)
                ytl = ytl / numx;
            switch (rtype)
            {
                case 0:
                    lRot = (xtl + ytl) / 2.0;
                    break;
                case 1:
                    lRot = (X_sumxy + Y_sumxy) / 2.0;
                    break;
                default:
                    break;
            }
        }

        private uint FindAOIxy(uint X, uint Y, AOI[] xy)
        {
            uint indX, indY;

            if (_PixelsPerLensletX > 0)
            {
                // X - XrefOff is unsigned and wraps when X is smaller than the offset; otherwise,
                // for example, X 320, offset 20 and pitch 30 give column 10.
                indX = (uint)((X - XrefOff) / _PixelsPerLensletX);
            }

            if (_PixelsPerLensletY > 0)
            {
                indY = (uint)((Y - YrefOff) / _PixelsPerLensletY);
            }
            return 0;
        }

        //----------------Begin for UpdateBeamDisplay - modeling caluclation in MATLABE------------
        private void UpdateBeamDisplay(AOI BC, double davgX, double davgY, int aoiIndex)
        {
            double theta, X, Y, R, r, patternPower;
            const double MAX_POWER_100_MW = 100;
            const double MAX_IND = 100;
            // One hundred angular steps of 2π / 100 trace the ellipse outline.
            const double INC = 2 * PI / MAX_IND;


            //Image for spot shape
            //x~170 by y~170 pixels 
            if ((AliMo.SpotRadMin > 0.0) && (AliMo.SpotRadMax > 0.0))
            {
                R = AliMo.SpotRadMin;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                double xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                double ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;



                for (int i = 0; i < MAX_IND; i++)
                {
                    theta = i * INC;
                    // Polar radius of an ellipse with semi-axes SpotRadMax and SpotRadMin turned
                    // by SpotRadAng: at theta 0, R equals SpotRadMin and r equals 1000 *
                    // SpotRadMax, for example 2000 for a maximum of 2.
                    R = Math.Sqrt(AliMo.SpotRadMax * AliMo.SpotRadMax * Math.Sin(theta) * Math.Sin(theta) + AliMo.SpotRadMin * AliMo.SpotRadMin * Math.Cos(theta) * Math.Cos(theta));
                    r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                    X = X_center + r * Math.Cos(theta + AliMo.SpotRadAng) * AliMo.ScaleFactor;
                    Y = Y_center + r * Math.Sin(theta + AliMo.SpotRadAng) * AliMo.ScaleFactor;
                }

                R = AliMo.SpotRadMin;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;


                R = AliMo.SpotRadMax;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;

            }


            //Power for beam_profile
            const double Imax = MAX_POWER_100_MW;
            const double Inc = 2 * PI / MAX_IND;
            // Reads the AOI at index 1, so the collection needs at least two entries.
            patternPower = _WData.AOICollection[1].DevAngle.AngleX * _WData.AOICollection[1].DevAngle.AngleY / 100 * BC.Intensity;

            // The beam center AOI position is scaled by 1000 and offset by the lower range bounds
            // from SetRange, which must therefore have run first.
            X_center = BC.CenterX * 1000 + minx;
            Y_center = BC.CenterY * 1000 + miny;

            // Powerx2 equals 2 * power / 100 * 100, which is twice the power, for example 40 gives
            // 80; powers above 100 are capped at 200, and negative values pass through unchanged.
            if (patternPower <= Imax)
            {
                AliMo.Powerx2 = 2 * patternPower / Imax * 100.0;
            }
            else
            {
                AliMo.Powerx2 = 200;
            }

            //1/e**2 ellipse
            //Image for spot shape
            //x~170 by y~170 pixels 
            if ((AliMo.SpotRadMin > 0.0) && (AliMo.SpotRadMax > 0.0))
            {
                R = AliMo.SpotRadMin;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                double xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                double ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;

                for (int i = 1; i < MAX_IND; i++)
                {
                    theta = i * Inc;
                    R = Math.Sqrt(AliMo.SpotRadMax * AliMo.SpotRadMax * Math.Sin(theta) * Math.Sin(theta) + AliMo.SpotRadMax * AliMo.SpotRadMax * Math.Cos(theta) * Math.Cos(theta));
                    r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                    X = X_center + r * Math.Cos(theta + AliMo.SpotRadAng) * AliMo.ScaleFactor;
                    Y = Y_center + r * Math.Sin(theta + AliMo.SpotRadAng) * AliMo.ScaleFactor;
                }

                R = AliMo.SpotRadMin;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;


                R = AliMo.SpotRadMax;
                r = 1000.0 * AliMo.SpotRadMax * AliMo.SpotRadMin / R;
                xnew = r * Math.Cos(AliMo.SpotRadAng) * AliMo.ScaleFactor;
                ynew = r * Math.Sin(AliMo.SpotRadAng) * AliMo.ScaleFactor;

            }

        }

        /// <summary>
        /// Computes minimum, maximum and integer average of the first raw frame; the average
        /// truncates, for example pixels 10, 20 and 31 give 61 / 3 = 20, and the wait is released
        /// even when the result has no frame.
        /// </summary>
        private void _WFAPI_Get_Current_Measurement_For_Levels_Form(object sender, MeasurementEventArgs e)
        {
            if (e.Result.RawFrames.Count > 0)
            {
                Frame rawFrame = e.Result.RawFrames[0];

                ElMo.MinIntensity = rawFrame.Pixels.Min();
                ElMo.MaxIntensity = rawFrame.Pixels.Max();

                long totalIntensity = 0;
                for (int i = 0; i < rawFrame.Pixels.Count(); i++)
                {
                    totalIntensity += rawFrame.Pixels[i];
                }
                ElMo.AverageIntensity = (int) (totalIntensity / rawFrame.Pixels.Count());
            }
            _Waiting = false;
        }

        /// <summary>
        /// Single pass over the pixels for minimum, maximum and total; the frame needs at least one
        /// pixel or the average divides by zero.
        /// </summary>
        private void UpdateLightLevels(Frame frame)
        {
            int min = int.MaxValue;
            int max = int.MinValue;
            long total = 0;

            for (int i = 0; i < frame.Pixels.Count(); i++)
            {
                if(frame.Pixels[i] < min)
                {
                    min = frame.Pixels[i];
                }
                if(frame.Pixels[i] > max)
                {
                    max = frame.Pixels[i];
                }
                total += frame.Pixels[i];
            }
            ElMo.MinIntensity = min;
            ElMo.MaxIntensity = max;
            ElMo.AverageIntensity = (int) (total / frame.Pixels.Count());
        }

        /// <summary>
        /// Intensity-weighted mean pixel position using 1-based column and row indices measured
        /// from the frame middle, then shifted back; for example a 4 by 2 frame with 100 only at
        /// column 3 of row 1 gives a cursor of (3, 1).
        /// </summary>
        private void FindCentroid(Frame frame)
        {
            double avgX, avgY;
            ulong tIntensity;
            double halfScanLines, halfPixelsInScanlines;
            uint xIndex, yIndex;
            
            avgX = 0.0;
            avgY = 0.0;
            tIntensity = 0;

            halfScanLines = frame.ScanLines / 2;
            halfPixelsInScanlines = frame.PixelsPerScanline / 2;


            
            xIndex = 1;
            yIndex = 1;
            for (int i = 0; i < frame.Pixels.Length; i++)
            {
                ushort pixel = frame.Pixels[i];

                avgX += ((xIndex - halfPixelsInScanlines) * pixel);
                avgY += ((yIndex - halfScanLines) * pixel);
                tIntensity += pixel;
                xIndex++;

                if (xIndex > frame.PixelsPerScanline)
                {
                    yIndex++;
                    xIndex = 1;
                }
            }

            // An all-zero frame gives 0 / 0, so the cursor becomes NaN and the tolerance test
            // below fails, leaving the light blue color.
            AptMo.CursorX = halfPixelsInScanlines + (avgX / tIntensity);
            AptMo.CursorY = halfScanLines + (avgY / tIntensity);

            // determine whether the found x, y position is within 10% tolerance of the center
            double xtol = halfPixelsInScanlines * 0.1;
            double ytol = halfScanLines * 0.1;

            // Lime only when the centroid lies strictly within 10 percent of the half-size from
            // the middle on both axes; in the 4 by 2 example xtol is 0.2 and the offset 1, so it
            // stays light blue.
            if ((Math.Abs(AptMo.CursorX - halfPixelsInScanlines) < xtol) && (Math.Abs(AptMo.CursorY - halfScanLines) < ytol))
            {
                AptMo.CursorColor = Brushes.Lime;
            }
            else
            {
                AptMo.CursorColor = Brushes.LightBlue;
            }
        }

        //This function is a base function that is to be called in an async method.
        //It first acquires a measurement and waits for the completion of the measurement,
        //then passes the current calculation on for the UI updates.
        private void AcquireMeasurement()
        {
            // Both flags are reset before Acquire so that a result from an earlier cycle cannot be
            // taken for this one.
            _MeasurementComplete = false;
            _Waiting = true;

            // Acquire only starts the chain; the event handlers carry it forward and clear
            // _Waiting when it ends.
            _WFAPI.Acquire(1);
            
            WaitForOperationComplete();
            
            // Results are pulled only when the wavefront stage succeeded; after any failure the
            // displays keep their previous values until a later tick.
            if (_MeasurementComplete)
            {
                if (_dvaFailed)
                {
                    _dvaFailed = false;
                }

                // Runs on the worker thread, so every model property written by the derived
                // calculations is set from that thread.
                WFAPI_GetMeasurementFinished(_WFAPI.GetCurrentCalculation().Item2);
            }
        }
    }
}
