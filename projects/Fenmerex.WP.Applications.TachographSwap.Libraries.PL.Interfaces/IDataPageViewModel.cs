namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces
{
    /// <summary>
    /// A wizard page that pages through data of its own before the wizard moves on.
    /// </summary>
    public interface IDataPageViewModel
    {
        bool CanDataPageNext { get; }

        bool CanDataPagePrevious { get; }

        void NextDataPage();

        void PreviousDataPage();
    }
}
