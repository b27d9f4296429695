/*
 * Carries one parse notification: kind gives the level it refers to, alongside the EDI file,
 * interchange, group and transaction set objects.
 */
namespace Calvirix.Hipaa.Data
{
    using Calvirix.Edi.Bin;

    public class ParserEvent
    {
        public Calvirix.Edi.Bin.CEdiFile edi { get; set; }

        public Calvirix.Edi.Bin.CGS GS { get; set; }

        public Calvirix.Edi.Bin.CISA ISA { get; set; }

        public Calvirix.Hipaa.Data.ParserEventKind kind { get; set; }

        public Calvirix.Edi.Bin.CST ST { get; set; }
    }
}
