namespace PL_ProductUpgrade_Interfaces.ViewModel
{
    /// <summary>
    /// The USB upgrade page (DetectUsbViewModel).
    /// </summary>
    public interface IDetectUsbViewModel
    {
    }
}
