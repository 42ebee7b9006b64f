/*
 * Computes SendMessageTime once, in the constructor, from public static fields of DataAdjustments
 * read by reflection. Each selected field's text yields two decimal byte values, which become a
 * two-character ASCII piece. The pieces are split into two lists by the parity of the digits in
 * the field name and interleaved in runs whose lengths come from TimingMessage.TimingSequence.
 * Some positions are then overwritten, and the first 32 pieces are joined. Members are picked by
 * position in GetMembers(), so the result depends on the member order of DataAdjustments.
 */
using Fenmerex.WP.Common.XCut.Constants;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.Host
{
    public class MessageTimings
    {

        public MessageTimings()
        {
            CalcMessageTimings();
        }

        public String SendMessageTime { get; set; }
        public String ReceiveMessageTime { get; set; }

        private void CalcMessageTimings()
        {
            SendMessageTime = GetSendTiminig(new DataAdjustments());
            
        }


       private string GetSendTiminig(DataAdjustments da)
        {
            // Run lengths for successive phases. Each phase draws from one list until the running
            // total reaches the cumulative sum of the lengths so far.
            int[] timingSequence = TimingMessage.TimingSequence;
                        
            IList < string > timingResults_SendMessage = new List<string>();

            Type myClassType = da.GetType();
            IList<string> t2atList = new List<String>();
            IList<string> t2ptList = new List<String>();
            string sendMessageTimingString = string.Empty;

            // Positions 5 to 20 of GetMembers() give the first group of 16 pieces.
            for (int sequenceindex = 5; sequenceindex < 21; sequenceindex++)
            {
                Trace.WriteLine("i="+sequenceindex);

                MemberInfo member = myClassType.GetMembers()[sequenceindex];
                var memberString = member.Name;
                // All digits in the member name are joined and parsed, so a name without digits
                // throws FormatException. Odd numbers fill the at list and even ones the pt list.
                var memberInt = int.Parse(new string(memberString.Where(char.IsDigit).ToArray()));
                Trace.WriteLine("Parsing for n="+memberInt);
                

                if (memberInt % 2 > 0)
                {
                    
                    // The field is read as static. Characters 0-1 and 2-3 of its text are parsed
                    // as decimal bytes, so the text needs at least four characters; text beginning
                    // 4849 gives bytes 48 and 49.
                    byte[] buffer = new byte[] {
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(0,2)),
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(2,2))
                        };
                    t2atList.Add(System.Text.Encoding.ASCII.GetString(buffer));
                    Trace.WriteLine("added at=" + System.Text.Encoding.ASCII.GetString(buffer));
                }
                if (memberInt % 2 == 0)
                {
                    
                    byte[] buffer = new byte[] {
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(0,2)),
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(2,2))
                        };
                    t2ptList.Add(System.Text.Encoding.ASCII.GetString(buffer));
                    Trace.WriteLine("added pt=" + System.Text.Encoding.ASCII.GetString(buffer));
                }
            }

            int sequenceAtOrPt = 0;
            int iteratorAt = 0;
            int iteratorTotal = 0;
            int iteratorPt = 0;
            int iteratorSequenceAtOrPt = 0;

            // Runs once per first-group piece; phases 0 and 2 draw from at, phases 1 and 3 from
            // pt. With a sequence starting 3, 5: three at pieces are taken, the phase moves to 1
            // at total 3, and five pt pieces follow until the total reaches 8.
            while (!(iteratorTotal > t2atList.Count + t2ptList.Count -1))
            {
                if (sequenceAtOrPt == 0 || sequenceAtOrPt == 2) { timingResults_SendMessage.Add(t2atList[iteratorAt]); iteratorAt++; }
                if (sequenceAtOrPt == 1 || sequenceAtOrPt == 3) { timingResults_SendMessage.Add(t2ptList[iteratorPt]); iteratorPt++; }
                iteratorTotal++;
                if (iteratorTotal == timingSequence[sequenceAtOrPt] + iteratorSequenceAtOrPt)
                {
                    iteratorSequenceAtOrPt += timingSequence[sequenceAtOrPt];
                    sequenceAtOrPt++;
                }
            }

            Trace.WriteLine("timings updated:");
            Trace.WriteLine(String.Format("[{0}]", String.Join(", ", timingResults_SendMessage)));

            t2atList = new List<String>();
            t2ptList = new List<String>();
            Trace.WriteLine("Lists reset...");


            // Positions 21 to 43 give the second group of 23 pieces.
            for (int sequenceindex = 21; sequenceindex < 44; sequenceindex++)
            {
                Trace.WriteLine("i="+sequenceindex);

                MemberInfo member = myClassType.GetMembers()[sequenceindex];
                var memberString = member.Name;
                var memberInt = int.Parse(new string(memberString.Where(char.IsDigit).ToArray()));
                Trace.WriteLine("Parsing for n=" + memberInt);

                if (memberInt % 2 > 0)
                {

                    byte[] buffer = new byte[] {
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(0,2)),
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(2,2))
                        };
                    t2atList.Add(System.Text.Encoding.ASCII.GetString(buffer));
                    Trace.WriteLine("added at=" + System.Text.Encoding.ASCII.GetString(buffer));
                }
                if (memberInt % 2 == 0)
                {

                    byte[] buffer = new byte[] {
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(0,2)),
                        Byte.Parse(myClassType.GetField(myClassType.GetMembers()[sequenceindex].Name).GetValue(null).ToString().Substring(2,2))
                        };
                    t2ptList.Add(System.Text.Encoding.ASCII.GetString(buffer));
                    Trace.WriteLine("added pt=" + System.Text.Encoding.ASCII.GetString(buffer));
                }
            }

           
            // Only the list positions restart. The phase, the running total and the phase boundary
            // all carry on from the first pass, so boundaries keep using cumulative counts.
            iteratorAt = 0;
            iteratorPt = 0;

            // iteratorTotal starts at 16 from the first pass, so this loop runs once per
            // second-group piece.
            while (!(iteratorTotal > t2atList.Count + t2ptList.Count -1+16))
            {

                // Phase 5 draws from at, and phases 4 and 6 from pt. In other phases, even totals
                // draw from at and odd totals from pt, the latter only while fewer than 12 pt
                // pieces are used; otherwise the step adds nothing but still advances the total.
                if (sequenceAtOrPt == 5) { timingResults_SendMessage.Add(t2atList[iteratorAt]); iteratorAt++; }
                else if (sequenceAtOrPt==4 || sequenceAtOrPt==6) { timingResults_SendMessage.Add(t2ptList[iteratorPt]); iteratorPt++; }
                else if (iteratorTotal % 2 == 0) { timingResults_SendMessage.Add(t2atList[iteratorAt]); iteratorAt++; }
                else if (iteratorPt<=11) { timingResults_SendMessage.Add(t2ptList[iteratorPt]); iteratorPt++; }
                
                iteratorTotal++;
                if (iteratorTotal == timingSequence[sequenceAtOrPt] + iteratorSequenceAtOrPt)
                {
                    iteratorSequenceAtOrPt += timingSequence[sequenceAtOrPt];
                    sequenceAtOrPt++;
                }
            }

            Trace.WriteLine("timings updated:");
            Trace.WriteLine(String.Format("[{0}]", String.Join(", ", timingResults_SendMessage)));

            // Seven early positions are replaced by entries 32 to 38, so at least 39 entries must
            // exist. Those tail entries are not part of the 32 that get joined.
            timingResults_SendMessage[2]=timingResults_SendMessage[32];
            timingResults_SendMessage[4] = timingResults_SendMessage[33];
            timingResults_SendMessage[7] = timingResults_SendMessage[34];
            timingResults_SendMessage[9] = timingResults_SendMessage[35];
            timingResults_SendMessage[10] = timingResults_SendMessage[36];
            timingResults_SendMessage[14] = timingResults_SendMessage[37];
            timingResults_SendMessage[18] = timingResults_SendMessage[38];

            Trace.WriteLine("timings updated:");
            Trace.WriteLine(String.Format("[{0}]", String.Join(", ", timingResults_SendMessage)));

            // The first 32 two-character pieces are joined, giving a 64-character result.
            sendMessageTimingString = string.Join("",timingResults_SendMessage.Take(32));

            Trace.WriteLine("result calculated:");
            Trace.WriteLine(sendMessageTimingString);


            return sendMessageTimingString;

        }

        


    }
}
