/*
 * Drives a three-step wizard (WizardStep 0 to 2) in which the user picks two image edges. On
 * reaching the last step, those edges are mapped to a rotation/swap transform that the user may
 * override or reset. Next and Back keep the button-enabled flags in step with WizardStep. A
 * dispatcher timer refreshes the raw camera frame on the model from construction until Cleanup.
 */
using System;
using Velvilia.ClasNXLite.ApiInterface;
using Velvilia.ClasNXLite.Enums;
using Velvilia.ClasNXLite.Models;
using Velvilia.ClasNXLite.Resources;
using Velvilia.ClasNXLite.Utility;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.ViewModel
{
    public class ImageTransformViewModel : NotificationObject
    {
        private const int MAX_STEPS = 3;
        private System.Windows.Threading.DispatcherTimer _RawFrameTimer;

        private ImageTransformModel _TransformModel;
        public ImageTransformViewModel()
        {
            TransformModel = new ImageTransformModel();

            _RawFrameTimer = new System.Windows.Threading.DispatcherTimer();
            // A 100 ms interval gives roughly ten frame requests per second.
            _RawFrameTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _RawFrameTimer.Tick += _RawFrameTimer_Tick;

            // Polling begins here and continues until Cleanup stops the timer.
            _RawFrameTimer.Start();
        }


        public ImageTransformModel TransformModel { get { return _TransformModel; } set { NotifyIfModified(ref _TransformModel, value, "TransformModel"); } }

        private ICommand _NextCommand;
        public ICommand NextCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                if (_NextCommand == null)
                {
                    _NextCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Step 2 is the final step, so Next there runs the system close-window
                            // command instead of advancing.
                            if (TransformModel.WizardStep == 2)
                            {
                                System.Windows.SystemCommands.CloseWindowCommand.Execute(true, null);
                            }
                            else
                            {
                                TransformModel.WizardStep += 1;
                                TransformModel.BackButtonEnabled = true;
                                // Going from step 0 to 1 enables Back and disables Next, which
                                // stays off unless re-enabled elsewhere. Going from 1 to 2
                                // re-enables Next at once and computes the transform.
                                TransformModel.NextButtonEnabled = false;
                                if (TransformModel.WizardStep == 2)
                                {
                                    TransformModel.NextButtonEnabled = true;
                                    CalculateTransform();
                                }
                            }

                        }
                    };
                }

                return _NextCommand;
            }
        }

        private ICommand _BackCommand;
        public ICommand BackCommand
        {
            get
            {
                if (_BackCommand == null)
                {
                    _BackCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Nothing here stops the step from going below zero, so this relies on
                            // Back being disabled at step 0.
                            TransformModel.WizardStep -= 1;

                            if (TransformModel.WizardStep == 0)
                            {
                                TransformModel.BackButtonEnabled = false;
                                // Returning to step 0 clears the second edge choice, so it must be
                                // picked again after the first.
                                TransformModel.Step2Selection = EdgeEnum.NoSelection;
                            }
                            // Next is re-enabled after every back step, including a return to step
                            // 1, where forward movement disabled it.
                            TransformModel.NextButtonEnabled = true;
                        }
                    };
                }

                return _BackCommand;
            }
        }

        private ICommand _ResetToRecommendedCommand;
        public ICommand ResetToRecommendedCommand
        {
            get
            {
                if (_ResetToRecommendedCommand == null)
                {
                    _ResetToRecommendedCommand = new DelegateCommand
                    {
                        CommandAction = x =>
                        {
                            // Discards any manual override and returns to the transform computed
                            // from the edge choices.
                            TransformModel.SelectedTransform = TransformModel.CalculatedTransform;
                        }
                    };
                }

                return _ResetToRecommendedCommand;
            }
        }

        /// <summary>
        /// The first edge picks the rotation and the second edge picks whether a swap is applied.
        /// For example, Left then Top gives RotUpSwapNo, while Left then any other edge, including
        /// NoSelection, gives RotUpSwapYes. If the first edge is neither Left nor Right, it is
        /// treated as Top or else as the RotLeft case, so Bottom and NoSelection both land there.
        /// </summary>
        private void CalculateTransform()
        {
            if (TransformModel.Step1Selection == EdgeEnum.Left || TransformModel.Step1Selection == EdgeEnum.Right)
            {
                if (TransformModel.Step1Selection == EdgeEnum.Left)
                {
                    if (TransformModel.Step2Selection == EdgeEnum.Top)
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotUpSwapNo;
                    }
                    else
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotUpSwapYes;
                    }
                }
                else
                {
                    if (TransformModel.Step2Selection == EdgeEnum.Top)
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotDownSwapYes;
                    }
                    else
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotDownSwapNo;
                    }
                }
            }
            else
            {
                if (TransformModel.Step1Selection == EdgeEnum.Top)
                {
                    if (TransformModel.Step2Selection == EdgeEnum.Right)
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotRightSwapYes;
                    }
                    else
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotRightSwapNo;
                    }
                }
                else
                {
                    if (TransformModel.Step2Selection == EdgeEnum.Right)
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotLeftSwapNo;
                    }
                    else
                    {
                        TransformModel.CalculatedTransform = TransformEnum.RotLeftSwapYes;
                    }
                }
            }
            // Each arrival at step 2 overwrites any earlier manual selection with the fresh
            // result.
            TransformModel.SelectedTransform = TransformModel.CalculatedTransform;
            // The enum value is formatted by its member name into the resource text.
            TransformModel.Step3Text = string.Format(ImageTransformResources.Step3Text, TransformModel.CalculatedTransform);
        }

        private void _RawFrameTimer_Tick(object sender, EventArgs e)
        {
            // A DispatcherTimer ticks on the thread that created it, so the frame fetch and
            // assignment run there.
            TransformModel.RawFrame = WavefrontClient.Instance.GetCurrentRawFrame();
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Only stops polling; the Tick handler stays attached, so calling Start again would resume
        /// updates.
        /// </summary>
        public void Cleanup()
        {
            _RawFrameTimer.Stop();
        }
    }
}
