/*
 * Text helpers for spreadsheet and CSV output: QuoteNumber turns numeric strings into text
 * formulas, and Quote wraps CSV fields that need quoting.
 */
namespace Calvirix.Hipaa.Xlate
{
    using System.Collections.Generic;
    using System;
    using System.IO;

    internal static class HipaaUtil
    {
        public static string QuoteNumber(string s)
        {
            double n;
            // Any string that Double.TryParse accepts in the current culture becomes ="s", so
            // 00123 becomes ="00123", which spreadsheets show as text with its zeros kept. Null,
            // empty or non-numeric input comes back unchanged.
            return Double.TryParse(s, out n) ? "=\"" + s + "\"" : s;
        }

        static void Dump(string file, List<Data.NJ277CA.NJ277Source> h277Sources)
        {
            File.AppendAllText(file, "Src, Receiver, Provider, Patient" + Environment.NewLine);
            foreach (var source in h277Sources)
            {
                var q1 = Quote(source.SourceInfo.Last);
                foreach (var receiver in source.Receivers)
                {
                    var q2 = q1 + "," + Quote(receiver.ReceiverInfo.Last);
                    foreach(var provider in receiver.Providers)
                    {
                        var q3 = q2 + "," + Quote(provider.ProviderInfo.Last);
                        foreach(var patient in provider.Patients)
                        {
                            var q4 = q3 + "," + Quote(patient.PatientInfo.Last);
                            File.AppendAllText(file, q4 + Environment.NewLine);
                        }
                    }
                }
            }
        }

        static string Quote(string str)
        {
            // Null or empty input returns null. Text with a comma, quote, CR or LF is wrapped in
            // quotes with each inner quote doubled, so a"b becomes "a""b", and other text is
            // returned as it is.
            if (String.IsNullOrEmpty(str))
            {
                return null;
            }
            //Replace the " with "" because in the CSV format, " is represented as "".
            if (str.Contains(",") || str.Contains("\"") || str.Contains("\r") || str.Contains("\n"))
            {
                var sb = new System.Text.StringBuilder();
                sb.Append('\"');
                foreach (char nextChar in str)
                {
                    sb.Append(nextChar);
                    // if this char is ", then put two " in output
                    if (nextChar == '"')
                    {
                        sb.Append('\"');
                    }
                }
                sb.Append('\"');
                return sb.ToString();
            }
            else
			{
                return str;
			}
        }

    }
}
