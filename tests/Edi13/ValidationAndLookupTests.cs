/*
 * Checks AK4 validation of single DTP segments against a small element schema, and CodeLookup and
 * DeUI reading code descriptions from a codes folder. It shares the "Schema parser" collection, so
 * it never runs in parallel with the other parser tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Xunit;

namespace Calvirix.Tests.Edi13
{
    [Collection("Schema parser")]
    public class ValidationAndLookupTests
    {
        /// <summary>
        /// Each line gives segment, position, element number, type, minimum and maximum length, so
        /// element 1 must be exactly three characters and element 2 two or three.
        /// </summary>
        static readonly List<string> DtpSchema = new List<string>
        {
            "DTP*01*374*ID*3*3",
            "DTP*02*1250*ID*2*3",
            "DTP*03*1251*AN*1*35",
        };

        [Theory]
        [InlineData("DTP*4720*D8*20261115", AK403Code.DataElementIsTooLong, 1)]
        [InlineData("DTP*472*D8*20261340", AK403Code.InvalidDate, 3)]
        [InlineData("DTP*472*XX*20261115", AK403Code.InvalidCodeValue, 2)]
        public void ValidateDataElementsReportsAk4Errors(string segment, AK403Code code, int nDE)
        {
            // The schema node supplies the segment's header fields; the element rules come from
            // DtpSchema, passed to CSegment.
            var schemaNode = new clsNodeS("DTP*?0*R*1*Date*%%V=R-R-R%%".Split('*'));
            var node = new clsNodeD(null, schemaNode, segment.Split('*'));
            var seg = new CSegment(node, ':', '^', DtpSchema);

            ValidateDEs.ValidateDataElements(seg);

            // Each bad input yields exactly one error, and nthDataElement counts from 1: the
            // overlong qualifier is element 1, the bad format code element 2, the impossible date
            // element 3.
            var error = Assert.Single(seg.DataElementErrors);
            Assert.Equal(code, error.Code);
            Assert.Equal(nDE, error.nthDataElement);
        }

        [Fact]
        public void CodeLookupReadsTablesFromTheGivenFolder()
        {
            var lookup = CodeLookup.TheOne(Path.Combine("data", "edi13", "codes"));

            Assert.True(lookup.HasCodeMappings("", "AK4", 3, 0));
            Assert.Equal("Data element too long", lookup.CodeDescription("", "AK4", 3, 0, "5"));
            // ICD10Description takes the dotted code form, and SearchCodes returns the code, a
            // space and a tab before the description.
            Assert.StartsWith("Unspecified open wound of abdominal wall", lookup.ICD10Description("S31.912A"));
            var hit = Assert.Single(lookup.SearchCodes("ICD10CM", "S31"));
            Assert.StartsWith("S31.912A \t", hit);
        }

        [Fact]
        public void DeUiDescribesHiDiagnosisCodesFromTheIcd10Table()
        {
            var lookup = CodeLookup.TheOne(Path.Combine("data", "edi13", "codes"));
            bool hasComposite;
            var rows = DeUI.getDe4UI(new HipaaSchema(HIPAA_STD.X5010_837P), lookup,
                "HI*ABK:S31912A*ABF:E1165".Split('*'), ':', '^', out hasComposite);

            Assert.True(hasComposite);
            // The composite HI element is split on ':' into rows whose Nth gives element and
            // component, so the code in element 1, component 2 reads 01-02; the qualifier row gets
            // the code-set name.
            var s31 = rows.Single(r => r.Data2 == "S31912A");
            Assert.Equal("01-02", s31.Nth);
            Assert.StartsWith("Unspecified open wound of abdominal wall", s31.Description);
            Assert.Equal("Type 2 diabetes mellitus with hyperglycemia", rows.Single(r => r.Data2 == "E1165").Description);
            Assert.Equal("ICD-10-CM", rows.Single(r => r.Data2 == "ABF").Description);
        }
    }
}
