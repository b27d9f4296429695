/*
 * Holds one TOO segment: element 1 is the code qualifier, element 2 the tooth code, and the
 * non-empty components among the first five of element 3 become surface codes.
 */
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public  class Tooth
    {
        public string CodeQualifier { get; private set; }
        public string Code { get; private set; }
        public List<string> SurfaceCodes { get; private set; }
        private Tooth() { }
        public Tooth(clsNodeD nd)
        {
            CodeQualifier = CUtil.GetDE(nd, 1);
            Code = CUtil.GetDE(nd, 2);
            SurfaceCodes = new List<string>();
            for(int i=0;i<5;i++)
            {
                string surfCode = CUtil.GetComponentDE(nd, 3, i + 1);
                if (!string.IsNullOrEmpty(surfCode))
                {
                    SurfaceCodes.Add(surfCode);
                }
            }
        }
        /// <summary>
        /// For example, code "8" with surfaces M and O gives "Code=8  Surface codes=M, O"; with no
        /// surfaces the trailing list part is empty.
        /// </summary>
        public override string ToString()
        {
            string s = "";
            foreach(string c in this.SurfaceCodes)
            {
                if(s.Length > 0)
                {
                    s += ", ";
                }
                s += c;
            }
            return "Code=" + Code + "  Surface codes=" + s;
        }
    }
}
