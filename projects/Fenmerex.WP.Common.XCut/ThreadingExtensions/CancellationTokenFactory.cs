using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Fenmerex.WP.Common.XCut.ThreadingExtensions
{
    public class CancellationTokenFactory
    {
        /// <summary>
        /// A shared static list; every access takes a lock on it.
        /// Entries are never removed, so it grows with every token.
        /// </summary>
        private static readonly IList<ExCancellationToken> _exCancellationTokens = new List<ExCancellationToken>();

        public static readonly CancellationTokenFactory Instance = new CancellationTokenFactory();

        /// <summary>
        /// Creates a cancellation token and a reference to it. Use this when the source of cancellation
        /// is outside of the thread that the token will be used for.
        /// </summary>
        /// <returns>CancellationToken for internal use</returns>
        public CancellationToken CreateToken()
        {
            // The source is discarded here, so later cancellation from outside depends on
            // GetTokenSource finding it in the registry.
            CancellationTokenSource cancellationTokenSourceDummy;
            return CreateToken(out cancellationTokenSourceDummy);
        }

        /// <summary>
        /// Creates a cancellation token and a reference to it. Use this when the
        /// source of cancellation is outside of the thread that the token will be used for. The
        /// token source reference is only used for cancelling the thread and does not 
        /// 'bleed' into the thread.
        /// </summary>
        /// <param name="tokenSource">External (out) reference for CancellationTokenSource</param>
        /// <returns>CancellationToken for internal use</returns>
        public CancellationToken CreateToken(out CancellationTokenSource tokenSource)
        {
            tokenSource = new CancellationTokenSource();

            // The registration must happen before the token is returned, so GetTokenSource can
            // find it as soon as the caller has it.
            lock (_exCancellationTokens)
            {
                _exCancellationTokens.Add(new ExCancellationToken(tokenSource));
            }

            return tokenSource.Token;
        }

        /// <summary>
        /// Allows a thread to retrieve the a reference of the original cancellation token
        /// source if it exists. If it does not exists, it outputs a trace message
        /// so developers are aware. Not an exception though...
        /// </summary>
        /// <param name="token">Reference provided by CancellationTokenFactory.CreateToken()</param>
        /// <returns>Expected CancellationTokenSource or, if not found, null</returns>
        public CancellationTokenSource GetTokenSource(CancellationToken token)
        {
            CancellationTokenSource tokenSource;

            //we search the list of instanced tokens for the token
            ExCancellationToken etoken;
            lock (_exCancellationTokens)
            {
                etoken = _exCancellationTokens.FirstOrDefault(x => x.Token == token);
            }

            //if we found it we just need to return the source.
            if (etoken != null)
                tokenSource = etoken.TokenSource;
            else
            {
                //if we didn't then we return null and log the occurance.
                tokenSource = null;
                // A missing token gives null and a trace line, not an exception, so callers must
                // check for null before calling Cancel.
                System.Diagnostics.Trace.WriteLine(GetType() +
                                                   ".GetTokenSource() : no tokenSource found for token. Thread may already have been cancelled.");
            }
            return tokenSource;
        }
    }
}
