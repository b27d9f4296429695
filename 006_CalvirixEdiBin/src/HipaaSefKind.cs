/*
 * Holds a fixed catalogue of the document kinds the library offers, each with a display name, a
 * longer description and the name of its SEF file in the embedded archive. The list is built once,
 * when the class is first used, and GetAll hands out that same list. Callers can enumerate it, for
 * example to fill a picker, and map a choice back to its HIPAA_STD value, which HipaaSchema's
 * constructor takes.
 */
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class HipaaSefKind
    {
        /// <summary>
        /// Entries are in display order: the 5010 kinds first, including the 997, 999 and IAIABC
        /// 837 entries, then the 4010 kinds. The SefFile values must stay in step with
        /// HipaaSchema.getSefSchemaFileName, which is what picks the file when a schema is loaded.
        /// </summary>
        private static List<HipaaSefKind> _all = new List<HipaaSefKind>
        {
            new HipaaSefKind ( HIPAA_STD.X5010_837P, "5010 HIPAA 837P", "5010 HIPAA 837 Professional", "H_5010_837P.SEF"   ),
            new HipaaSefKind ( HIPAA_STD.X5010_837I, "5010 HIPAA 837I", "5010 HIPAA 837 Institutional", "H_5010_837I.SEF"   ),
            new HipaaSefKind ( HIPAA_STD.X5010_837D, "5010 HIPAA 837D", "5010 HIPAA 837 Dental", "H_5010_837D.SEF"          ),
            new HipaaSefKind ( HIPAA_STD.X5010_835, "5010 HIPAA 835", "5010 HIPAA 835", "H_5010_835.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_270, "5010 HIPAA 270", "5010 HIPAA 270", "H_5010_270.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_271, "5010 HIPAA 271", "5010 HIPAA 271", "H_5010_271.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_276, "5010 HIPAA 276", "5010 HIPAA 276", "H_5010_276.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_277, "5010 HIPAA 277", "5010 HIPAA 277", "H_5010_277.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_278, "5010 HIPAA 278", "5010 HIPAA 278", "H_5010_278.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_820, "5010 HIPAA 820", "5010 HIPAA 820", "H_5010_820.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_834, "5010 HIPAA 834", "5010 HIPAA 834", "H_5010_834.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X5010_277CA, "5010 HIPAA 277CA", "5010 HIPAA 277CA", "H_5010_277CA.SEF"           ),
            new HipaaSefKind ( HIPAA_STD.X5010_277STN, "5010 HIPAA 277STN", "5010 HIPAA 277STN", "H_5010_277CA.SEF"        ),
            new HipaaSefKind ( HIPAA_STD.FA_997, "5010 Functional Ack 997", "X.12 5010 997 Functional Ack", "FA997.SEF"      ),
            new HipaaSefKind ( HIPAA_STD.FA_999, "5010 Functional Ack 999", "X.12 5010 999 Functional Ack", "FA999.SEF"      ),
            new HipaaSefKind ( HIPAA_STD.IAIABC_837, "5010 IAIABC 837", "IAIABC 837", "IAIABC837.SEF"                        ),

            new HipaaSefKind ( HIPAA_STD.X4010_837P, "4010 HIPAA 837P", "4010 HIPAA 837 Professional", "H_4010_837P.SEF"   ),
            new HipaaSefKind ( HIPAA_STD.X4010_837I, "4010 HIPAA 837I", "4010 HIPAA 837 Institutional", "H_4010_837I.SEF"   ),
            new HipaaSefKind ( HIPAA_STD.X4010_837D, "4010 HIPAA 837D", "4010 HIPAA 837 Dental", "H_4010_837D.SEF"          ),
            new HipaaSefKind ( HIPAA_STD.X4010_835, "4010 HIPAA 835", "4010 HIPAA 835", "H_4010_835.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_270, "4010 HIPAA 270", "4010 HIPAA 270", "H_4010_270.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_271, "4010 HIPAA 271", "4010 HIPAA 271", "H_4010_271.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_276, "4010 HIPAA 276", "4010 HIPAA 276", "H_4010_276.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_277, "4010 HIPAA 277", "4010 HIPAA 277", "H_4010_277.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_278, "4010 HIPAA 278", "4010 HIPAA 278", "H_4010_278.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_820, "4010 HIPAA 820", "4010 HIPAA 820", "H_4010_820.SEF"                    ),
            new HipaaSefKind ( HIPAA_STD.X4010_834, "4010 HIPAA 834", "4010 HIPAA 834", "H_4010_834.SEF"                    )
        };

        /// <summary>
        /// Each HIPAA_STD value appears in the list exactly once.
        /// </summary>
        public HIPAA_STD Kind { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// File name inside the archive; 277STN shares the 277CA file, so two entries name the same
        /// file.
        /// </summary>
        public string SefFile { get; set; }

        /// <summary>
        /// Internal, so only this assembly can create kinds; the static list is the only place
        /// shown that does so.
        /// </summary>
        internal HipaaSefKind(HIPAA_STD k, string name, string desc, string file)
        {
            Kind = k;
            Name = name;
            Description = desc;
            SefFile = file;
        }

        /// <summary>
        /// Returns the shared static list, not a copy, so a change made by one caller is seen by
        /// every later caller.
        /// </summary>
        public static List<HipaaSefKind> GetAll()
        {
            return _all;
        }
    }
}
