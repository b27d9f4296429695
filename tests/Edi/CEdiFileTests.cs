/*
 * Checks that CEdiFile reads an 835 interchange's counts, standard and delimiters from its
 * envelope, and that a malformed ISA makes the constructor throw a CEdiException tagged as an
 * envelope error.
 */
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Xunit;

namespace Calvirix.Tests.Edi
{
    public class CEdiFileTests
    {
        [Fact]
        public void ReadsEnvelopeCountsAndStandard()
        {
            var edi = new CEdiFile(Path.Combine("data", "edi", "two_st_835.txt"));

            Assert.Equal(1, edi.IsaCount);
            Assert.Single(edi.First());
            Assert.Equal(2, edi.GetSTs().Count);
            Assert.Equal(HIPAA_STD.X5010_835, edi.HipaaStd);
            Assert.Equal('~', edi.SegmentDelimiter);
            Assert.Equal(':', edi.ComponentDeDelimiter);
        }

        [Fact]
        public void BrokenIsaIsReported()
        {
            string text = File.ReadAllText(Path.Combine("data", "edi", "two_st_835.txt"));
            string file = Path.GetTempFileName();
            // Collapsing the padded sender field shortens the fixed-width ISA segment, which the
            // constructor must reject.
            File.WriteAllText(file, text.Replace("*SUBMITTER      *", "*SUBMITTER*"));

            var ex = Assert.Throws<CEdiException>(() => new CEdiFile(file));
            Assert.Equal(ParserErrorCode.ErrorInEnvelop, ex.ErrorCode);
            Assert.Contains("ISA", ex.ToString());
        }
    }
}
