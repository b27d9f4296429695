/*
 * Covers the EdiCommand utilities on a sample 835: de-identifying a file to a new path, scrambling
 * names and IDs in a parsed CEdiFile, dumping the file head with an exception chain, appending
 * interchanges and formatting a segment after delimiters change. Results go to temporary files and
 * are read back through CEdiFile or as plain text.
 */
using System;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Xunit;

namespace Calvirix.Tests.Edi13
{
    public class EdiCommandTests
    {
        static readonly string File835 = Path.Combine("data", "edi13", "835.txt");

        [Fact]
        public void DeIdentifyKeepsStructureAndHidesNamesIdsDates()
        {
            string outFile = Path.GetTempFileName();
            EdiCommand.DeIdentify(File835, outFile);

            var source = new CEdiFile(File835);
            var masked = new CEdiFile(outFile);
            // Comparing segment IDs and element counts position by position shows masking replaces
            // values but never adds, drops or splits elements; the SE segment keeps its count and
            // control number.
            Assert.Equal(source.Segments.Select(s => s.Split('*')[0]), masked.Segments.Select(s => s.Split('*')[0]));
            Assert.Equal(source.Segments.Select(s => s.Split('*').Length), masked.Segments.Select(s => s.Split('*').Length));
            Assert.Equal(HIPAA_STD.X5010_835, masked.HipaaStd);
            Assert.Contains("SE*27*0001", masked.Segments);

            string text = File.ReadAllText(outFile);
            // The raw text is searched, so none of these values may survive anywhere in the
            // output, in any segment.
            foreach (var secret in new[] { "ACME", "RIVERSIDE", "DOE", "JANE", "W123456789", "1234567893", "20261115", "PCN001", "SPRINGFIELD" })
                Assert.DoesNotContain(secret, text);
        }

        [Fact]
        public void ScrambleFileReplacesN1NameAndShufflesItsId()
        {
            var edi = new CEdiFile(File835);
            EdiCommand.ScrambleFile(edi);

            var n1 = edi.Segments.Where(s => s.StartsWith("N1*")).Select(s => s.Split('*')).ToList();
            Assert.Equal("PR", n1[0][1]);
            Assert.NotEqual("ACME HEALTH PLAN", n1[0][2]);
            Assert.NotEqual("RIVERSIDE CLINIC", n1[1][2]);
            Assert.Equal("XX", n1[1][3]);
            // Sorting both strings compares them as multisets, so the ID passes when it holds the
            // same characters in any order.
            Assert.Equal("1234567893".OrderBy(c => c), n1[1][4].OrderBy(c => c));
        }

        [Fact]
        public void SaveFileFirst256CharDumpsHeaderAsTextAndHex()
        {
            string outFile = Path.GetTempFileName();
            EdiCommand.SaveFileFirst256Char(new Exception("outer", new Exception("inner")), File835, outFile);

            string dump = File.ReadAllText(outFile);
            Assert.Contains("ISA*00*", dump);
            // The same header bytes also appear as uppercase two-digit hex values, each followed
            // by a space.
            Assert.Contains("49 53 41 2A ", dump);
            // The outer exception's message comes before the inner one in the dump.
            Assert.True(dump.IndexOf("outer") < dump.IndexOf("inner"));
        }

        [Fact]
        public void AppendJoinsInterchangesOf835Files()
        {
            var edi = new CEdiFile(File835);
            edi.Append(new CEdiFile(File835));

            Assert.Equal(2, edi.IsaCount);
            Assert.Equal(2, edi.GetSTs().Count);
        }

        [Fact]
        public void BeautifySegmentUsesChangedTerminator()
        {
            var edi = new CEdiFile(File835);
            // The first two arguments become the segment terminator and element separator, as the
            // asserts below show: BeautifySegment appends the new newline terminator and
            // DeDelimiter is the pipe.
            edi.ChangeDelimiters('\n', '|', '^');

            Assert.Equal("N1|PR|X\n", EdiCommand.BeautifySegment("N1|PR|X", edi));
            Assert.Equal('|', edi.DeDelimiter);
        }
    }
}
