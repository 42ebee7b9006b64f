/*
 * Reads a tachograph's odometer in kilometres through the Annex 1B parameter interface, retrying a
 * failed read a set number of times. Both public methods pass a reader function to one shared
 * retry loop. WirelessSafeReadOdometer's reader polls until two readings in a row agree, while
 * RetryingFormatOdometerToKm's reader takes one reading per attempt. A K-Line response timeout is
 * never retried.
 */
using System;
using System.Diagnostics;

using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public static class AnnexParameterExtensions
    {
        /// <summary>
        /// Each attempt polls with GetMatchingOdoReadings, so one attempt can take several reads
        /// and about five seconds of waits before the retry loop sees its result.
        /// </summary>
        public static decimal WirelessSafeReadOdometer(this IFormatDisplayAnnex1bParameters ap,
                                                       IInterfaceComms comms, 
                                                       string tachoName, 
                                                       int tries = 3)
        { 

           return RetryReadOdometer(ap, comms, tachoName, tries, GetMatchingOdoReadings);
        }

        /// <summary>
        /// Each attempt makes exactly one FormatOdometerToKm call, wrapped in a lambda so it fits
        /// the retry loop's reader signature.
        /// </summary>
        public static decimal RetryingFormatOdometerToKm(this IFormatDisplayAnnex1bParameters ap,
                                                         IInterfaceComms comms, 
                                                         string tachoName,
                                                         int tries = 3)
        {
            Func<IFormatDisplayAnnex1bParameters, IInterfaceComms, string, decimal> f =
                (a, c, t) => a.FormatOdometerToKm(c, t);

            return RetryReadOdometer(ap, comms, tachoName, tries, f);
        }

        /// <summary>
        /// Returns the first value func produces without throwing. A SyleliaCommunicationException
        /// with any other code is traced and the next attempt starts at once, with no pause.
        /// Exceptions of other types are not caught and end the loop. If tries is zero or negative,
        /// func is never called and the exception at the end is thrown straight away.
        /// </summary>
        private static decimal RetryReadOdometer(IFormatDisplayAnnex1bParameters ap,
                                                 IInterfaceComms comms,
                                                 string tachoName,
                                                 int tries, 
                                                 Func<IFormatDisplayAnnex1bParameters, IInterfaceComms, string, decimal> func)
        {
            decimal result;

            for (int i=0; i< tries; i++)
            {
                try
                {
                    Trace.WriteLine(String.Format("AnnexParameterExtensions.RetryReadOdometer: Attempt {0} of {1}", i, tries));
                    
                    result =  func(ap, comms, tachoName);

                    return result;
                }
                catch (SyleliaCommunicationException commEx)
                {
                    // A K-Line response timeout is rethrown at once, so no further attempts are
                    // made after one.
                    if (commEx.ErrorCode == EnumErrorCode.KLineReponseTimeOut)
                        throw;
                
                    Trace.WriteLine(String.Format("AnnexParameterExtensions.RetryReadOdometer: SyleliaCommunicationException (other than kLine timeout ) on attempt {0} of {1}", i, tries));
                }
            }

            // Running out of attempts is reported with the same timeout error code, so callers see
            // one code for both a real timeout and repeated other failures.
            throw new SyleliaCommunicationException(String.Format("Tried {0} time(s) to get the Odo value from the tacho and no luck. Basically, I've given up trying.", tries),
                                                EnumErrorCode.KLineReponseTimeOut,
                                                new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// Reads the odometer until two readings in a row are equal. previousValue starts at 0, so
        /// a first reading of 0 counts as a match at once.
        /// </summary>
        private static decimal GetMatchingOdoReadings(this IFormatDisplayAnnex1bParameters ap, 
                                                     IInterfaceComms comms, 
                                                     string tachoName)
        {
            const int MAX_DURATION_MILISECONDS = 5000; //5 seconds
            const int PERIOD = 250;

            int elapsedtime = 0;

            decimal nextValue = 0;
            while (true)
            {

                // elapsedtime counts only the 250 ms waits, not the time each read takes. It
                // reaches 250, 500, …, 5000 on reads 1 to 20 and 5250 on pass 21, which stops
                // polling. At most 20 reads are made, and if none match, the last reading is
                // returned anyway.
                elapsedtime += PERIOD;

                if (elapsedtime > MAX_DURATION_MILISECONDS)
                {

                    Trace.WriteLine(@"AnnexParameterExtensions.GetMatchingOdoReadings: Taken too long!");

                    break;
                }

                decimal previousValue = nextValue;

                nextValue = ap.FormatOdometerToKm(comms, tachoName);

                Trace.WriteLine(String.Format("AnnexParameterExtensions.GetMatchingOdoReadings: Elapsed({0}), first({1}), second({2})", elapsedtime, previousValue, nextValue));

                if (previousValue == nextValue)
                {

                    Trace.WriteLine(@"AnnexParameterExtensions.GetMatchingOdoReadings: Odo readings match!");

                    break;
                }

                comms.Wait(PERIOD);
            }

            return nextValue;
        }
    }
}
