/*
 * Computes SendMessageTime once, in the constructor, from static fields of DataAdjustments read by
 * reflection. Each field value yields a two-character string, and the parity of the number in the
 * field's name decides which of two lists it joins. The lists are then merged in an order driven
 * by TimingMessage.TimingSequence, seven entries are overwritten, and the first 32 entries are
 * joined.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Diagnostics;
	using System.Reflection;

	using Fenmerex.WP.Common.Utils;
	using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages;
	using System.Text;

	using Common.XCut.Constants;

	public class MessageTimings
	{
		public MessageTimings()
		{
			CalcMessageTimings();
		}
		public string SendMessageTime { get; set; }
		public string ReceiveMessageTime { get; set; }

		private void CalcMessageTimings()
		{
			SendMessageTime = GetSendTiminig(new DataAdjustments());
		}

		private string GetSendTiminig(DataAdjustments da)
		{
			int[] sequence = TimingMessage.TimingSequence;

			IList<string> valueList = new List<string>();

			var daType = da.GetType();
			IList<string> values = new List<string>();
			IList<string> pvalues = new List<string>();

			string result = string.Empty;

			IList<int> mvals = new List<int>();
			// Members are taken by position 5 through 20 in GetMembers(), so the result depends on
			// that order and on those members being fields.
			for (var i = 5; i < 21; i++)
			{
				Trace.WriteLine("i=" + i);
				MemberInfo member = daType.GetMembers()[i];

				// The digits in the member name form a number: odd numbers send the value to
				// values and even numbers to pvalues. A name with no digits makes int.Parse throw.
				var x = int.Parse(new string(member.Name.Where(char.IsDigit).ToArray()));
				Trace.WriteLine("Parsing for n=" + x);
				if (x % 2 > 0)
				{
					// The field's value, as a string, needs at least four characters, and its
					// first two digit pairs must each fall in 0..255. The two bytes decode through
					// ASCII into a two-character string.
					byte[] doubling = {
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(0, 2)),
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(2, 2))
					};

					var bytes = doubling;
					values.Add(Encoding.ASCII.GetString(bytes));
					Trace.WriteLine("added at=" + Encoding.ASCII.GetString(bytes));
				}

				if (x % 2 == 0)
				{
					byte[] doubling = {
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(0, 2)),
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(2, 2))
					};
					var bytes = doubling;
					pvalues.Add(Encoding.ASCII.GetString(bytes));
					Trace.WriteLine("added pt=" + Encoding.ASCII.GetString(bytes));
				}
			}

			// x1 is the phase index into sequence, threshhold is the total length of the finished
			// phases, and counter is the number of items merged so far.
			var x1 = 0;
			var counter = 0;
			var atcounter = 0;
			var ptcounter = 0;
			var threshhold = 0;

			while (counter <= values.Count + pvalues.Count - 1)
			{
				if (x1 == 0 || x1 == 2)
				{
					valueList.Add(values[atcounter]);
					atcounter++;
				}

				if (x1 == 1 || x1 == 3)
				{
					valueList.Add(pvalues[ptcounter]);
					ptcounter++;
				}

				counter++;

				// Suppose sequence began 3, 2. Counters 1 to 3 would take from values, then the
				// phase would move to 1 with threshhold 3, and items 4 and 5 would come from
				// pvalues.
				if (counter == sequence[x1] + threshhold)
				{
					threshhold = threshhold + sequence[x1];
					x1++;
				}
			}

			Trace.WriteLine("timings updated:");
			Trace.WriteLine($"[{string.Join(", ", valueList)}]");

			values = new List<string>();
			pvalues = new List<string>();

			Trace.WriteLine("Lists reset...");

			// The second batch reads members 21 through 43, 23 more. counter, x1 and threshhold
			// carry on from the first pass.
			for (var i = 21; i < 44; i++)
			{
				Trace.WriteLine("i=" + i);
				MemberInfo member = daType.GetMembers()[i];

				var x = int.Parse(new string(member.Name.Where(char.IsDigit).ToArray()));
				Trace.WriteLine("Parsing for n=" + x);
				if (x % 2 > 0)
				{
					byte[] doubling = {
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(0, 2)),
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(2, 2))
					};

					var bytes = doubling;
					values.Add(Encoding.ASCII.GetString(bytes));
					Trace.WriteLine("added at=" + Encoding.ASCII.GetString(bytes));
				}

				if (x % 2 == 0)
				{
					byte[] doubling = {
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(0, 2)),
						byte.Parse(daType.GetField(daType.GetMembers()[i].Name).GetValue(null).ToString().Substring(2, 2))
					};
					var bytes = doubling;
					pvalues.Add(Encoding.ASCII.GetString(bytes));
					Trace.WriteLine("added pt=" + Encoding.ASCII.GetString(bytes));
				}
			}

			atcounter = 0;
			ptcounter = 0;

			// The added 16 covers the sixteen items already counted in the first pass, so the loop
			// aims at 39 items in total.
			while (counter <= values.Count + pvalues.Count - 1 + 16)
			{
				if (x1 == 5)
				{
					valueList.Add(values[atcounter]);
					atcounter++;
				}
				else if (x1 == 4 || x1 == 6)
				{
					valueList.Add(pvalues[ptcounter]);
					ptcounter++;
				}
				else
				{
					// After the fixed phases, even counters draw from values and odd counters from
					// pvalues. Once ptcounter passes 11, odd counters add nothing but still
					// advance counter.
					if (counter % 2 == 0)
					{
						valueList.Add(values[atcounter]);
						atcounter++;
					}
					else
					{
						if (ptcounter <= 11)
						{
							valueList.Add(pvalues[ptcounter]);
							ptcounter++;
						}
					}
				}

				counter++;

				if (counter == sequence[x1] + threshhold)
				{
					threshhold = threshhold + sequence[x1];
					x1++;
				}
			}

			Trace.WriteLine("timings updated:");
			Trace.WriteLine($"[{string.Join(", ", valueList)}]");

			// valueList needs at least 39 entries here; entries 32 to 38 overwrite seven earlier
			// positions.
			valueList[2] = valueList[32];
			valueList[4] = valueList[33];
			valueList[7] = valueList[34];
			valueList[9] = valueList[35];
			valueList[10] = valueList[36];
			valueList[14] = valueList[37];
			valueList[18] = valueList[38];

			Trace.WriteLine("timings updated:");
			Trace.WriteLine($"[{string.Join(", ", valueList)}]");

			// Only the first 32 entries are joined, so with two characters each the result is 64
			// characters long.
			result = string.Join("", valueList.Take(32));

			Trace.WriteLine("result calculated:");
			Trace.WriteLine(result);

			return result;
		}
	}
}
