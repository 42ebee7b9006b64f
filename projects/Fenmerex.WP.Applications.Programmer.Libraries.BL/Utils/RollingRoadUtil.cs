/*
 * Runs an action and retries it after a SyleliaException, up to three attempts in all. After each
 * failure it calls cleanUp, unless the error is RetrieveChallengeReceivedNak. It then calls
 * startComms if another attempt remains. The retry counter is static, so every caller shares it.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils {
    class RollingRoadUtil {
        private const int RETRY_LIMIT = 3;
        private static int _currentRetryCount = 0;

        public static void PerformRetryableAction(Func<bool> action, Func<bool> cleanUp, Func<bool> startComms) {
            _currentRetryCount = 0;
            bool success = false;
            do {
                try {
                    // The action's return value is ignored, and only an SyleliaException counts as
                    // failure.
                    action();
                    success = true;
                }
                catch (SyleliaException ex) {
                    Trace.WriteLine("[RollingRoadUtil][PerformRetryableAction] - ex : " + ex.Message);
                    Trace.WriteLine("[RollingRoadUtil][PerformRetryableAction] - ex : " + ex.ErrorCode);
                    Trace.WriteLine("[RollingRoadUtil][PerformRetryableAction] Retry : " + _currentRetryCount);
                    if (ex.ErrorCode != EnumErrorCode.RetrieveChallengeReceivedNak) {
                        cleanUp();
                    }
                    // Trace: the first failure makes the count 1 and the second makes it 2, both
                    // under 3, so comms restart. The third makes it 3, resets the counter and
                    // rethrows. Other exception types leave at once without cleanup.
                    if (++_currentRetryCount < RETRY_LIMIT) {
                        startComms();
                    }
                    else {
                        Trace.WriteLine("[RollingRoadUtil][PerformRetryableAction] - throwing up");
                        _currentRetryCount = 0;
                        throw;
                    }
                }
            } while (!success);
        }
    }
}
