/*
 * Contract for two operating-system settings updates, keyboard and language, each reporting
 * success as a bool.
 */
namespace OptimoLogger.Interfaces
{
    public interface ICultureModel
    {
        bool UpdateOSKeyboard();
        bool UpdateOSLanguage();
    }
}
