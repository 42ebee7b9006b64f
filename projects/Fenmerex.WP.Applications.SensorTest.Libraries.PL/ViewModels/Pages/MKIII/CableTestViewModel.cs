/*
 * Drives the cable test instruction page of the wizard. The page model holds the test model and an
 * OptimoCableOrientationPositioning set to landscape. The view binds to Positioning and to two
 * image descriptors, OptimoImage and ArrowLabel, which take their resource keys and pixel sizes
 * from that positioning object. Populate enables Next, and Cancel disposes the test model before
 * the base cancel runs. Every positioning value is computed from Orientation on each read, so
 * changing Orientation switches all sizes, margins and image keys at once.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class CableTestViewModel : PageViewModel, ICableTestViewModel
    {
        private readonly ICableTestModel _model;

        private readonly OptimoCableOrientationPositioning _orientationPositioning;

        #region Constructor    
        public CableTestViewModel(ICableTestModel model)
        {
            // The page is always created in landscape. Portrait values apply only if Orientation
            // is changed later through the settable base property.
            _orientationPositioning = new OptimoCableOrientationPositioning(OptimoOrientation.Landscape);
            _model = model;

            
            Description = WPResources.CableTest;
        }
        #endregion

        #region Properties

        public OptimoCableOrientationPositioning Positioning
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
                // A new MenuItemImage is built on each read. The lookup result is cast to
                // BitmapImage, so a null result gives a null Image and a resource of another type
                // makes the cast throw.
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
                // This uses the same pattern as OptimoImage, but the key and size switch with
                // orientation: landscape gives 573 x 175 and portrait gives 200 x 305.
                return new MenuItemImage
                {
                    Image = (BitmapImage)SharedResources.TryFindResource(_orientationPositioning.Image_Arrow),
                    ImgHeight = _orientationPositioning.ImageDimension_ArrowHeight,
                    ImgWidth = _orientationPositioning.ImageDimension_ArrowWidth
                };
            }
        }
        #endregion

        #region Methods

        public override void Populate()
        {
            // Only Next is set here; CanPrevious keeps whatever value it already had.
            CanNext = true;
            ParentRefresh();
        }

        public override bool Cancel()
        {
            _model.Dispose();
            return base.Cancel();
        }
        #endregion

        /// <summary>
        /// These are the layout values for the cable instruction page. The arrow image, its size
        /// and the two margins depend on Orientation, while the background key and its 450 x 364
        /// size do not.
        /// </summary>
        public class OptimoCableOrientationPositioning : OrientationPositioning
        {
            private const int OPTIMO_WIDTH = 450;
            private const int OPTIMO_HEIGHT = 364;
            private const int ARROW_LANDSCAPE_WIDTH = 573;
            private const int ARROW_LANDSCAPE_HEIGHT = 175;
            private const int ARROW_PORTRAIT_WIDTH = 200;
            private const int ARROW_PORTRAIT_HEIGHT = 305;

            public OptimoCableOrientationPositioning(OptimoOrientation orientation)
                : base(orientation)
            {
            }

            public int InstructionTextWidth
            {
                get { return Orientation == OptimoOrientation.Landscape ? 700 : 380; }
            }

            public Thickness ArrowboxTextMargin
            {
                // Thickness arguments are left, top, right, bottom. The negative portrait values
                // shift the text box left and down from its slot.
                get { return Orientation == OptimoOrientation.Landscape ? new Thickness(75,30,0,0) : new Thickness(-530,0,0,-320); }
            }

            public Thickness ArrowboxImageMargin
            {
                get { return Orientation == OptimoOrientation.Landscape ? new Thickness(-340, -95, 0, 0) : new Thickness(-570, 0, 0, -60); }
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
                get { return Orientation == OptimoOrientation.Landscape ? "labelbottomrightlong_l" : "labelbottomrightlong_p"; }
            }

            public string Image_Optimo
            {
                get { return "t16_background_l"; }
            }
        }
    }
}
