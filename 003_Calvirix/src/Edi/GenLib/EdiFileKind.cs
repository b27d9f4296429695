/*
 * Names the four HIPAA transaction kinds: 834, 835, 837P and 837I.
 */
namespace Calvirix.Edi.GenLib;

public enum EdiFileKind
{
    HIPAA_834,
    HIPAA_835,
    HIPAA_837P,
    HIPAA_837I
}
