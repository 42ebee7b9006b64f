// Declared in no part: ApplicationBootstrapper (part 054) resolves IScreenOrientationListener, starts it in SetUpThread
// and stops it in OnExit.
namespace Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener
{
    public interface IScreenOrientationListener
    {
        void StartListening();

        void StopListening();
    }
}
