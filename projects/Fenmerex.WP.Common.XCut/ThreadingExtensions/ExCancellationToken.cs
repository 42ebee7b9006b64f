/*
 * Pairs a CancellationTokenSource with the token it issued, read once at construction, so
 * CancellationTokenFactory can find the source again by comparing tokens.
 */
using System.Threading;

namespace Fenmerex.WP.Common.XCut.ThreadingExtensions
{
    public class ExCancellationToken
    {
        private readonly CancellationTokenSource _tokenSource;
        private readonly CancellationToken _token;

        /// <summary>
        /// A null source throws NullReferenceException when its Token is read.
        /// </summary>
        public ExCancellationToken(CancellationTokenSource cancellationTokenSource)
        {
            _tokenSource = cancellationTokenSource;
            _token = cancellationTokenSource.Token;
        }

        public CancellationTokenSource TokenSource
        {
            get { return _tokenSource; }
        }

        public CancellationToken Token
        {
            get { return _token; }
        }
    }
}
