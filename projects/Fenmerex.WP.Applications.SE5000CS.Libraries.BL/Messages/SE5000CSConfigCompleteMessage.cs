/*
 * Message holding one boolean result, fixed at construction and exposed through a read-only
 * property.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class SE5000CSConfigCompleteMessage
    {
        private bool _result;

        public bool Result
        {
            get { return _result; }
        }

        public SE5000CSConfigCompleteMessage(bool result)
        {
            _result = result;
        }
    }
}
