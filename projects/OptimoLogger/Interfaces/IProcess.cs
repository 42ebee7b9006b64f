/*
 * Contract for an ordered, titled step that runs with a log and reports success.
 */
using Caliburn.Micro;

namespace OptimoLogger.Interfaces
{
    public interface IProcess
    {
        int OrderNumber { get; }
        string Title { get; }
        string Result { get; set; }
        bool DoProcess(ILog log);
    }
}
