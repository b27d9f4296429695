/*
 * Parser modes in declaration order: check only (0), read segments (1), parse full EDI syntax (2).
 */
namespace Calvirix.Edi.Bin
{
    public enum EdiFileParser
    {
        CheckOnly,
        ReadSegment,
        ParseEdiSyntax
    }
}
