/*
 * Checks ICD10 searches by code prefix and by description across its four code tables, and that
 * Reset rereads a table after its path setting changes. Shipped points all four settings at files
 * in the Data folder beside the test assembly before it constructs ICD10.
 */
using System;
using System.IO;
using Calvirix.Hipaa.ICDCoderTool;
using Calvirix.Hipaa.ICDCoderTool.Properties;
using Xunit;

namespace Calvirix.Tests.ICDCoderTool
{
    /// <summary>
    /// Searches over the code files shipped in the tool's Data folder (copied beside the tests).
    /// </summary>
    public class ICD10Tests
    {
        static ICD10 Shipped()
        {
            // The base directory is used instead of the working directory, so the path holds
            // wherever the test runner starts.
            string dir = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Data" );
            Settings.Default.ICD10CM = Path.Combine( dir, "icd10cm_order_2013.txt" );
            Settings.Default.ICD10PCS = Path.Combine( dir, "icd10pcs_order_2013.txt" );
            Settings.Default.ICD9CM = Path.Combine( dir, "CMS31_DESC_LONG_DX.txt" );
            Settings.Default.ICD9PCS = Path.Combine( dir, "CMS31_DESC_LONG_SG.txt" );
            // Settings.Default is one shared object, so these assignments, and the one in the
            // Reset test, stay in place for later tests in the same run.
            return new ICD10();
        }

        [Fact]
        public void SearchCodes_ListsCodesStartingWithThePrefixInEachTable()
        {
            ICD10 icd = Shipped();

            // The dot is dropped and the input upper-cased; the header A010 is listed too.
            Assert.Equal( new[] { "A010 \tTyphoid fever", "A0100 \tTyphoid fever, unspecified",
                "A0101 \tTyphoid meningitis", "A0102 \tTyphoid fever with heart involvement" },
                icd.SearchCodes( ICD.ICD10CM, "a01.0" ) );
            Assert.Equal( new[] { "0DTJ0ZZ \tResection of Appendix, Open Approach",
                "0DTJ4ZZ \tResection of Appendix, Percutaneous Endoscopic Approach" },
                icd.SearchCodes( ICD.ICD10PCS, "0DTJ" ) );
            Assert.Equal( new[] { "486 \tPneumonia, organism unspecified" }, icd.SearchCodes( ICD.ICD9CM, "486" ) );
            Assert.Equal( new[] { "064 \tComplete thyroidectomy" }, icd.SearchCodes( ICD.ICD9PCS, "064" ) );
            // A prefix that matches nothing gives an empty list rather than null.
            Assert.Empty( icd.SearchCodes( ICD.ICD10CM, "Q99" ) );
        }

        [Fact]
        public void SearchDescriptions_ListsCodesWhoseDescriptionHoldsTheWordInAnyCase()
        {
            ICD10 icd = Shipped();

            // Description matching ignores case: the uppercase word finds lowercase text.
            Assert.Equal( new[] { "4701 \tLaparoscopic appendectomy", "4709 \tOther appendectomy" },
                icd.SearchDescriptions( ICD.ICD9PCS, "APPENDECTOMY" ) );
            Assert.Equal( new[] { "R079 \tChest pain, unspecified" }, icd.SearchDescriptions( ICD.ICD10CM, "chest pain" ) );
        }

        [Fact]
        public void Reset_RereadsTheFileTheSettingsNowName()
        {
            ICD10 icd = Shipped();
            Assert.Single( icd.SearchCodes( ICD.ICD9CM, "486" ) );

            string file = Path.GetTempFileName();
            // The file holds one line of a code, two spaces and a description; after Reset the
            // search returns it in the usual code, space, tab form and the shipped 486 entry is
            // gone.
            File.WriteAllText( file, "4860  Other pneumonia\n" );
            Settings.Default.ICD9CM = file;
            icd.Reset();

            Assert.Equal( new[] { "4860 \tOther pneumonia" }, icd.SearchCodes( ICD.ICD9CM, "486" ) );
            File.Delete( file );
        }
    }
}
