/*
 * Parser result codes: 0 for success, 1 for an envelope error, 2 for a transaction-set error.
 */
namespace Calvirix.Edi.Bin
{
    public enum ParserErrorCode
    {
        Success = 0,
        ErrorInEnvelop = 1,
        ErrorInTransactionSet = 2
    }
}
