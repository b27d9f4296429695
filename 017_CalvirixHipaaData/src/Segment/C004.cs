/*
 * Splits one element of a node on the file's component delimiter into at most four diagnosis
 * pointers, and renders them as a comma-separated list.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class C004
    {
        public string[] Pointers { get; set; } = new string[4];   // max 4 pointers

        public C004(clsNodeD Node, int nth)
        {
            string dePointers = CUtil.GetDE(Node, nth);
            if (!string.IsNullOrEmpty(dePointers))
            {
                string[] buf = dePointers.Split(Node.EdiFile.ComponentDeDelimiter);
                // Parts beyond the fourth are dropped, and slots with no matching part stay null.
                for (int i = 0; i < 4; i++)
                {
                    if (i < buf.Length)
                    {
                        Pointers[i] = buf[i];
                    }
                }
            }
        }

        public override string ToString()
        {
            string buf = null;
            for (int i = 0; i < 4; i++)
            {
                // Rendering stops at the first null slot. With no pointers at all the result is
                // null rather than empty.
                if (Pointers[i] == null) break;
                if (i  > 0) buf += ", ";
                buf += Pointers[i];
            }

            return buf;
        }
    }
}
