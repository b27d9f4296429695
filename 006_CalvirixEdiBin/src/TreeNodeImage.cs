/*
 * Constant key strings for tree-node images: open, closed, segment and error.
 */
namespace Calvirix.Edi.Bin
{
    internal class TreeNodeImage
    {
        public const string Open = "open";
        public const string Closed = "closed";
        public const string Segment = "data";
        public const string Error = "error";
    }
}
