namespace Fenmerex.WP.Common.Services.Libraries.UDS
{
    /// <summary>
    /// What UDSMessage.CheckResponse reports when a response is not the positive answer to the
    /// request. Every implementation is a SyleliaException, which the UDS links rethrow.
    /// </summary>
    public interface IUDSException
    {
        string Message { get; }
    }
}
