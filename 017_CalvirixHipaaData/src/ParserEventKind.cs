/*
 * Names the EDI level a ParserEvent refers to, from whole file down to transaction set.
 */
namespace Calvirix.Hipaa.Data
{
    public enum ParserEventKind
    {
        EdiFile,
        ISA,
        GS,
        ST
    }
}
