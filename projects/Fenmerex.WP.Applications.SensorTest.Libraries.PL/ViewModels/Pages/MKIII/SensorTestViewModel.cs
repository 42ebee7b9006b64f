/*
 * Runs the sensor test instruction page of the wizard. Activation starts the model's sensor test.
 * When the model's StateChanged event reports the END state, the page enables Next and publishes
 * an AutoAdvanceWizardMessage through EA. Deactivation always stops the test but disposes the
 * model only when END was not reached. The view binds to Positioning and to two image descriptors
 * built from it: the background image and an arrow label that depends on orientation.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorTestViewModel : PageViewModel, ISensorTestViewModel
    {
        private readonly ISensorTestModel _model;

        private readonly OptimoSensorOrientationPositioning _orientationPositioning;


        /// <summary>
        /// The model must not be null, because both event subscriptions use it straight away.
        /// </summary>
        public SensorTestViewModel(ISensorTestModel model, IPageViewContext pageViewContext)
        {
            _orientationPositioning = new OptimoSensorOrientationPositioning(OptimoOrientation.Landscape);
            _model = model;
            _model.StateChanged += HandleStateChanged;
            _model.SensorTestFailed += _model_SensorTestFailed;
            Description = WPResources.SensorTest;
        }

        private void _model_SensorTestFailed(object sender, EventArgs e)
        {
        }

        private void HandleStateChanged(object sender, EventArgs e)
        {
            // Other states are ignored, so Next stays disabled until the model reports END.
            if (_model.CurrentState == EnumSensorTestState.END)
            {
                CanNext = true;
                // The message is published after CanNext is set, so Next is already enabled when
                // the message is handled.
                EA.Publish(new AutoAdvanceWizardMessage());
            }
        }

        //This function starts the Sensor test when the speed END and Generated Speed Text becomes ACTIVE
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            _model.StartSensorTest();
            return System.Threading.Tasks.Task.CompletedTask;
        }
        //This Function stops the Sensor test when Speed END Text and Generated Speed Text becomes DEACTIVE
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            _model.StopSensorTest();
            // In this class CanNext is set true only on END and false in Populate, so it marks a
            // completed test. In that case the model is kept rather than disposed.
            if (CanNext == false)
            {
                _model.Dispose();
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }
        

        public OptimoSensorOrientationPositioning Positioning
        {
            get
            {
                return _orientationPositioning;
            }
        }

        public MenuItemImage OptimoImage
        {
            get
            {
                // A new descriptor is built on each read. The lookup result is cast to
                // BitmapImage, so a null result gives a null Image.
                return new MenuItemImage
                    {
                        Image = (BitmapImage)SharedResources.TryFindResource(_orientationPositioning.Image_Optimo),
                        ImgHeight = _orientationPositioning.ImageDimension_OptimoHeight,
                        ImgWidth = _orientationPositioning.ImageDimension_OptimoWidth
                    };
            }
        }

        public MenuItemImage ArrowLabel
        {
            get
            {
                // The arrow size follows orientation: 350 x 180 in landscape and 200 x 215 in
                // portrait.
                return new MenuItemImage
                    {
                        Image = (BitmapImage)SharedResources.TryFindResource(_orientationPositioning.Image_Arrow),
                        ImgHeight = _orientationPositioning.ImageDimension_ArrowHeight,
                        ImgWidth = _orientationPositioning.ImageDimension_ArrowWidth
                    };
            }
        }

        #region PageViewModel overrides

        public override void Populate()
        {
            // CanNext is reset on every Populate, so a revisited page waits for END again.
            // CanPrevious is left as it is.
            CanNext = false;
           
          
            ParentRefresh();
        }

        #endregion

        /// <summary>
        /// These are the layout values for the sensor instruction page. The class has the same
        /// shape as the cable page's class but its own arrow sizes, margins and arrow image keys,
        /// while the 450 x 364 background and its key are the same.
        /// </summary>
        public class OptimoSensorOrientationPositioning : OrientationPositioning
        {
            private const int OPTIMO_WIDTH = 450;
            private const int OPTIMO_HEIGHT = 364;
            private const int ARROW_LANDSCAPE_WIDTH = 350;
            private const int ARROW_LANDSCAPE_HEIGHT = 180;
            private const int ARROW_PORTRAIT_WIDTH = 200;
            private const int ARROW_PORTRAIT_HEIGHT = 215;

            public OptimoSensorOrientationPositioning(OptimoOrientation orientation)
                : base(orientation)
            {
            }

            public int InstructionTextWidth
            {
                get { return Orientation == OptimoOrientation.Landscape ? 700 : 380; }
            }

            public Thickness ArrowboxTextMargin
            {
                // The portrait margins are negative on the left and bottom (order left, top,
                // right, bottom), which moves the text box left and down from its slot.
                get { return Orientation == OptimoOrientation.Landscape ? new Thickness(95, -100, 0, 0) : new Thickness(-420, 0, 0, -525); }
            }

            public Thickness ArrowboxImageMargin
            {
                get { return Orientation == OptimoOrientation.Landscape ? new Thickness(-90, 20, 0, 0) : new Thickness(-370, 0, 0, -360); }
            }

            public int ImageDimension_ArrowHeight
            {
                get { return Orientation == OptimoOrientation.Landscape ? ARROW_LANDSCAPE_HEIGHT : ARROW_PORTRAIT_HEIGHT; }
            }

            public int ImageDimension_ArrowWidth
            {
                get { return Orientation == OptimoOrientation.Landscape ? ARROW_LANDSCAPE_WIDTH : ARROW_PORTRAIT_WIDTH; }
            }

            public int ImageDimension_OptimoWidth
            {
                get { return OPTIMO_WIDTH; }
            }

            public int ImageDimension_OptimoHeight
            {
                get { return OPTIMO_HEIGHT; }
            }

            public string Image_Arrow
            {
                get { return Orientation == OptimoOrientation.Landscape ? "labeltopright_l" : "labelbottomleft_p"; }
            }

            public string Image_Optimo
            {
                get { return "t16_background_l"; }
            }
        }
    }
}
