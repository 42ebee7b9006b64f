// Declared in no part: CameraScreenViewService.ActivateCameraScreen (part 191) calls ShowScreen, and its
// CameraScreenCloseRequested handler is otherwise hooked nowhere. ShowScreen opens the registered camera window on
// the view model: the window's closing releases the camera (CameraScreenViewModel.Closing), whose close request
// marks the screen inactive.
using System;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services
{
    public partial class CameraScreenViewService
    {
        private void ShowScreen(ICameraScreenViewModel viewModel)
        {
            screenView = (ICameraScreenView)Activator.CreateInstance(ScreenRegistration.Value);
            screenView.DataContext = viewModel;
            screenView.Closed += (sender, e) => viewModel.Closing();
            ((ICameraScreenRequestClose)viewModel).CloseRequested += CameraScreenCloseRequested;
            viewModel.Initiate(currentCamera);
            screenView.Show();
        }
    }
}
